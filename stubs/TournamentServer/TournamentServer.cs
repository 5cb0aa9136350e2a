// Stand-in for the game's tournament server: the tournament this player is in (its period, rank and
// end, UTC), the best score each entrant sent for each level, and whether its prize was claimed,
// kept in Tournament.json in the data folder. A tournament joined runs for a day. This device's
// player is filed as "player"; any other entrants are whatever the file already holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

public static class TournamentServer
{
	public const string Player = "player";

	public class Tournament
	{
		public int Period { get; set; }
		public string Rank { get; set; }
		public DateTime End { get; set; }
		public bool Claimed { get; set; }
		// Entrant -> level index -> best score.
		public Dictionary<string, Dictionary<string, int>> Scores { get; set; }
	}

	static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "Tournament.json"); } }

	// Null before the player has joined one.
	public static Tournament GetStatus()
	{
		return File.Exists(FilePath) ? JsonSerializer.Deserialize<Tournament>(File.ReadAllText(FilePath)) : null;
	}

	static void Save(Tournament tournament)
	{
		File.WriteAllText(FilePath, JsonSerializer.Serialize(tournament));
	}

	public static Tournament Join(string rank)
	{
		Tournament last = GetStatus();
		var tournament = new Tournament
		{
			Period = last != null ? last.Period + 1 : 1,
			Rank = rank,
			End = DateTime.UtcNow.AddDays(1),
			Scores = new Dictionary<string, Dictionary<string, int>> { { Player, new Dictionary<string, int>() } }
		};
		Save(tournament);
		return tournament;
	}

	// Keeps the better of the player's stored score for the level and this one.
	public static void SubmitScore(int level, int score)
	{
		Tournament tournament = GetStatus();
		Dictionary<string, int> scores = tournament.Scores[Player];
		int best;
		if (!scores.TryGetValue(level.ToString(), out best) || score > best)
			scores[level.ToString()] = score;
		Save(tournament);
	}

	// False when the prize was claimed before, from any device.
	public static bool ClaimPrize()
	{
		Tournament tournament = GetStatus();
		bool firstClaim = !tournament.Claimed;
		tournament.Claimed = true;
		Save(tournament);
		return firstClaim;
	}

	// The entrants and the sum of their scores, best first; the ranks follow from it.
	public static List<KeyValuePair<string, int>> GetStandings()
	{
		return GetStatus().Scores.Select(e => new KeyValuePair<string, int>(e.Key, e.Value.Values.Sum()))
			.OrderByDescending(e => e.Value).ToList();
	}
}

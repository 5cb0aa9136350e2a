// Stand-in for the game's leaderboard server: on each leaderboard, the best score of each player,
// kept in Leaderboards.json in the data folder. This device's player is filed as "player"; any other
// entries (friends) are whatever the file already holds.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

public static class LeaderboardServer
{
	const string Player = "player";

	public struct Standing
	{
		public int NumberOfScores;
		// 1 is first; players with the same score share a place.
		public int Placement;
	}

	static string FilePath { get { return Path.Combine(EngineHost.DataFolder, "Leaderboards.json"); } }

	// Keeps the better of the player's stored score and this one, and answers with the standing.
	public static Standing SubmitScore(int leaderboardId, int score)
	{
		var boards = File.Exists(FilePath)
			? JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, int>>>(File.ReadAllText(FilePath))
			: new Dictionary<string, Dictionary<string, int>>();
		Dictionary<string, int> board;
		if (!boards.TryGetValue(leaderboardId.ToString(), out board))
		{
			board = new Dictionary<string, int>();
			boards[leaderboardId.ToString()] = board;
		}
		int best;
		if (!board.TryGetValue(Player, out best) || score > best)
		{
			board[Player] = best = score;
		}
		File.WriteAllText(FilePath, JsonSerializer.Serialize(boards));

		var standing = new Standing { NumberOfScores = board.Count, Placement = 1 };
		foreach (int other in board.Values)
		{
			if (other > best)
			{
				standing.Placement++;
			}
		}
		return standing;
	}
}

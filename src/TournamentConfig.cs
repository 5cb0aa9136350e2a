using System.Collections.Generic;
using Synetro;

/// <summary>
/// Remote configuration of the tournaments: the level that unlocks them, the lives a tournament
/// gives, and each rank's prizes.
/// </summary>
[ConfigProvider("TournamentConfig")]
public class TournamentConfig
{
	// A human level number.
	[JsonSerializable("LevelNrRequiredForTournament")]
	public int LevelNrRequiredForTournament { get; set; }

	[JsonSerializable("Lives")]
	public int Lives { get; set; }

	[JsonSerializable("Ranks", typeof(TournamentRankConfig))]
	public List<TournamentRankConfig> Ranks { get; set; }
}

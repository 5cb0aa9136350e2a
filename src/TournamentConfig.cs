using Synetro;

/// <summary>
/// Tournaments: the level from which they can be played.
/// </summary>
[ConfigProvider("TournamentConfig")]
public class TournamentConfig
{
	[JsonSerializable("LevelNrRequiredForTournament")]
	public int LevelNrRequiredForTournament { get; set; }
}

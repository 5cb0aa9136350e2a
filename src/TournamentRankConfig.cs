using System.Collections.Generic;
using Synetro;

/// <summary>
/// A rank's prizes, best first: the first whose MaxPosition the player's place is within.
/// </summary>
public class TournamentRankConfig
{
	[JsonSerializable("Rank")]
	public TournamentRank Rank { get; set; }

	[JsonSerializable("Prizes", typeof(TournamentPrizeConfig))]
	public List<TournamentPrizeConfig> Prizes { get; set; }
}

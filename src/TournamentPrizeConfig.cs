using System.Collections.Generic;
using PuzzleGame;
using Synetro;

/// <summary>
/// A tournament prize: the items won by the places up to MaxPosition.
/// </summary>
public class TournamentPrizeConfig
{
	[JsonSerializable("MaxPosition")]
	public int MaxPosition { get; set; }

	[JsonSerializable("Rewards", typeof(ItemAmount))]
	public List<ItemAmount> Rewards { get; set; }
}

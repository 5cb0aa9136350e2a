using System.Collections.Generic;
using PuzzleGame;
using Synetro;

/// <summary>
/// Remote configuration of the treasure hunt: the reward for finishing its levels.
/// </summary>
[ConfigProvider("TreasureHuntConfigPop")]
public class TreasureHuntConfigPop : TreasureHuntManager.TreasureHuntConfig
{
	[JsonSerializable("Rewards", typeof(ItemAmount))]
	public List<ItemAmount> Rewards { get; set; }
}

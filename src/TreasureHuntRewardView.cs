using System.Collections.Generic;
using PuzzleGame;

/// <summary>
/// The treasure hunt's reward, already added, for finishing all its levels.
/// </summary>
public class TreasureHuntRewardView : RewardMessageView
{
	protected override string Message
	{
		get { return "You found the treasure!"; }
	}

	protected override List<ItemAmount> Rewards(object[] parameters)
	{
		return ConfigurationManager.Get<TreasureHuntConfigPop>().Rewards;
	}
}

using System.Collections.Generic;
using PuzzleGame;

/// <summary>
/// Thanks the player for a finished survey and shows its reward.
/// </summary>
public class SurveyRewardView : RewardMessageView
{
	protected override string Message
	{
		get { return "Thank you for taking our survey!"; }
	}

	protected override List<ItemAmount> Rewards(object[] parameters)
	{
		return ((SurveyRewardData)parameters[0]).Package.Items;
	}
}

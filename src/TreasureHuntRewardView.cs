using UnityEngine;

/// <summary>
/// The treasure hunt's reward, already added, for finishing all its levels.
/// </summary>
public class TreasureHuntRewardView : UIView
{
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private RewardGrid rewardGrid;

	protected override void ViewLoad(object[] parameters)
	{
		titleLabel.text = L.Get("You found the treasure!");
		rewardGrid.Initialize(ConfigurationManager.Get<TreasureHuntConfigPop>().Rewards, true);
	}

	private void ContinueClicked(UIEvent e)
	{
		Close(0);
	}
}

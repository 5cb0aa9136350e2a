using UnityEngine;

/// <summary>
/// The running treasure hunt: its reward, how far the player is, and the way to its next level.
/// </summary>
public class TreasureHuntRewardInfoView : UIView
{
	[SerializeField] private UILabel progressLabel;
	[SerializeField] private RewardGrid rewardGrid;

	protected override void ViewLoad(object[] parameters)
	{
		TreasureHuntManager manager = TreasureHuntManager.Instance;
		progressLabel.text = string.Format(L.Get("Treasure hunt: level {0} of {1}"), manager.NextLevel.HumanNumber, manager.Provider.TreasureHuntLevelDatabase.NumberOfAvailableLevels);
		rewardGrid.Initialize(ConfigurationManager.Get<TreasureHuntConfigPop>().Rewards, true);
	}

	private void PlayClicked(UIEvent e)
	{
		Close(0);
		Flow.Start(new TreasureHuntLevelFlow(TreasureHuntManager.Instance.NextLevel));
	}

	private void CloseClicked(UIEvent e)
	{
		Close(0);
	}
}

using UnityEngine;

/// <summary>
/// Thanks the player for a finished survey and shows its reward.
/// </summary>
public class SurveyRewardView : UIView
{
	[SerializeField] private UILabel titleLabel;
	[SerializeField] private RewardGrid rewardGrid;

	protected override void ViewLoad(object[] parameters)
	{
		titleLabel.text = L.Get("Thank you for taking our survey!");
		rewardGrid.Initialize(((SurveyRewardData)parameters[0]).Package.Items, true);
	}

	private void ContinueClicked(UIEvent e)
	{
		Close(0);
	}
}

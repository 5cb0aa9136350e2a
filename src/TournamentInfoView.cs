using System.Collections;
using UnityEngine;

/// <summary>
/// The tournament's rank, and the player's place and prize once it has ended.
/// </summary>
public class TournamentInfoView : UIView
{
	[SerializeField] private UILabel rankLabel;
	[SerializeField] private UILabel resultLabel;
	[SerializeField] private RewardGrid rewardGrid;

	private TournamentRank rank;

	protected override void ViewLoad(object[] parameters)
	{
		rank = (TournamentRank)parameters[0];
		rankLabel.text = TournamentUI.GetRankAsString(rank);
	}

	/// <summary>
	/// Shows the place and the prize of the tier (best first; -1 is no prize) for a moment.
	/// </summary>
	public IEnumerator AnimateAvatar(int prizeTier)
	{
		resultLabel.text = string.Format(L.Get("You finished #{0}"), TournamentManager.Instance.Cloud.Position);
		if (prizeTier >= 0)
		{
			rewardGrid.Initialize(TournamentManager.Instance.GetRewardsForTournamentRank(rank).Prizes[prizeTier].Rewards, true);
		}
		yield return FiberHelper.Wait(1.5f);
	}
}

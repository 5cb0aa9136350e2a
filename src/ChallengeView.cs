/*
 * Builds its text once in ViewLoad from ChallengeManager.Instance's config. There is one line per
 * rank, joined by newlines, with each rank's rewards written as "amount x item" and separated by
 * commas, and the end date is shown as yyyy-MM-dd, all through localized formats. Both buttons
 * close with result 0; Compete closes first and then starts the friends' flow.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// The friends' challenge: the rewards for the first three places and when it ends.
/// </summary>
public class ChallengeView : UIView
{
	const int RanksShown = 3;

	[SerializeField] private UILabel rewardsLabel;
	[SerializeField] private UILabel endsLabel;

	protected override void ViewLoad(object[] parameters)
	{
		ChallengeManager manager = ChallengeManager.Instance;
		rewardsLabel.text = string.Join("\n", Enumerable.Range(1, RanksShown).Select(rank =>
		{
			Synetro.ChallengeRewardConfig reward = manager.Config.GetRewardConfig(rank);
			return string.Format(L.Get("#{0} ({1} friends): {2}"), rank, reward.RequiredFriends, string.Join(", ", reward.Rewards.Select(item => item.Amount + " x " + item.ItemId)));
		}));
		endsLabel.text = string.Format(L.Get("Ends on {0:yyyy-MM-dd}"), manager.ExpirationDate);
	}

	private void CompeteClicked(UIEvent e)
	{
		Close(0);
		ChallengeManager.Instance.Compete();
	}

	private void CloseClicked(UIEvent e)
	{
		Close(0);
	}
}

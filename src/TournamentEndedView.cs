using UnityEngine;

/// <summary>
/// Tells the player the tournament has ended, before its leaderboard.
/// </summary>
public class TournamentEndedView : UIView
{
	[SerializeField] private UILabel messageLabel;

	protected override void ViewLoad(object[] parameters)
	{
		messageLabel.text = L.Get("The tournament has ended!");
	}

	private void ContinueClicked(UIEvent e)
	{
		Close(0);
	}
}

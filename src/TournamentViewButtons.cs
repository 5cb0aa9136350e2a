using UnityEngine;

/// <summary>
/// The buttons over the tournament map: its rank and tournament lives, and the way back to the
/// main map.
/// </summary>
public class TournamentViewButtons : UIView
{
	[SerializeField] private UILabel rankLabel;
	[SerializeField] private UILabel livesLabel;

	protected override void ViewLoad(object[] parameters)
	{
		rankLabel.text = TournamentUI.GetRankAsString(TournamentManager.Instance.GetCurrentRank());
		livesLabel.text = string.Format(L.Get("Lives: {0}"), TournamentManager.Instance.Lives);
	}

	private void BackClicked(UIEvent e)
	{
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
	}
}

/// <summary>
/// The buttons over the main map, a view of their own shown on top of it while the map is open.
/// </summary>
public class MainMapButtonsView : UIView
{
	private void ChallengeClicked(UIEvent e)
	{
		ChallengeManager.Instance.OpenChallenge();
	}

	private void TournamentClicked(UIEvent e)
	{
		if (TournamentManager.Instance.IsUnlocked)
		{
			UIViewManager.Instance.FadeAndSwitchView<TournamentMapView>();
		}
	}

	// The buttons lie over the map, so the back button is the map's.
	protected override void OnAndroidBackButton()
	{
		UIViewManager.Instance.FindView<MainMapView>().AndroidBackButton();
	}

	private void DailyQuestClicked(UIEvent e)
	{
		DailyQuestManager.Instance.ShowDailyQuestView();
	}

	private void BonusDropClicked(UIEvent e)
	{
		UIViewManager.Instance.ShowView<BonusDropInfoView>();
	}
}

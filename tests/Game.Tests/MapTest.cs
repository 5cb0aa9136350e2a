using System.Linq;
using Synetro;

// Base of the tests of the map's features (daily quests, bonus drops, level rush): progress set,
// then the map opened as a level flow opens it, which runs the map's popups.
public abstract class MapTest : LevelTest
{
	// Completes the levels before the given one, each with a star; with didProgress the last of
	// them was just won, and the boosters it unlocks are told first.
	protected static MainMapView OpenMap(int farthestUnlocked, bool didProgress = false)
	{
		for (int i = 0; i < farthestUnlocked; i++)
			Level(i).SaveSessionAccomplishment(500);
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>(new MapViewBase.MapViewInitData { didProgress = didProgress, levelToShowAtStartup = LevelProxy.Invalid, levelToFocus = LevelProxy.Invalid });
		Wait(5f);
		SkipMapPopups();
		return UIViewManager.Instance.FindView<MainMapView>();
	}

	// The boosters unlocked; past their levels, the map also offers to play with friends and asks
	// for notifications.
	protected static void SkipMapPopups()
	{
		SkipBoosterUnlocks();
		if (Open<PlayWithFriendsView>())
			Click("CloseClicked");
		Wait(1f);
		if (Open<PuzzleGame.AskForNotificationView>())
			Click("OnDismiss");
		Wait(1f);
	}

	protected static void SkipBoosterUnlocks()
	{
		while (Open<BoosterUnlockedView>())
		{
			Click("ContinueClicked");
			Wait(3f);
		}
	}

	// Presses the button twice before a frame runs, as a quick double tap does.
	protected static void DoubleClick<T>(string handler) where T : NinjaUI.UIView
	{
		NinjaUI.UIButton button = UIViewManager.Instance.FindView<T>().GetComponentsInChildren<NinjaUI.UIButton>().First(b => b.methodName == handler);
		button.SendMessage("OnClick");
		button.SendMessage("OnClick");
	}
}

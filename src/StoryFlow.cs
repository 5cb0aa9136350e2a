using System.Collections;

/// <summary>
/// The story of the map's first level: the intro story, the level played straight away without
/// its start view, then the main map with the outro story over it.
/// </summary>
public class StoryFlow : LevelFlowBase
{
	public StoryFlow(LevelProxy level) : base(level)
	{
	}

	protected override IEnumerator Logic()
	{
		levelToPlay.Load();
		yield return new Fiber.OnExit(levelToPlay.UnLoad);

		yield return UIViewManager.Instance.ShowView<StoryIntroView>().WaitForClose();

		LevelSession playedSession = null;
		LevelProxy nextLevelToPlay = LevelProxy.Invalid;
		yield return FlowHelper.WaitForLevelPlayed(levelToPlay, null, delegate(LevelSession s, LevelProxy l)
		{
			playedSession = s;
			nextLevelToPlay = l;
		}, false, s => levelToPlay.SaveSessionAccomplishment(s.Points));

		UIViewManager.Instance.FadeAndSwitchView<MainMapView>(new MapViewBase.MapViewInitData
		{
			didProgress = playedSession.FirstTimeCompleted,
			levelToShowAtStartup = nextLevelToPlay,
			levelToFocus = nextLevelToPlay,
			lastLevelPlayedType = LEVEL_TYPE_NORMAL
		});
		yield return UIViewManager.Instance.WaitForFadeDown();

		// The map's startup sequence waits for this flow, so it goes on once the outro is done.
		bool done = false;
		MainMapView map = UIViewManager.Instance.FindView<MainMapView>();
		UIViewManager.Instance.ShowView<StoryOutroView>(new StoryOutroView.StoryOutroViewParameters
		{
			done = () => done = true,
			mainMapView = map
		});
		while (!done)
		{
			yield return null;
		}
		// The outro hid dots and crates as it went: the map shows them as they are now again.
		map.UpdateAll();
	}
}

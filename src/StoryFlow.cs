using System.Collections;

/// <summary>
/// Plays the story level, the map's first: straight into the game without the start view, then
/// the main map.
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
	}
}

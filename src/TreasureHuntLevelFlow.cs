using System.Collections;
using Fibers;

/// <summary>
/// Plays a level of the treasure hunt and returns to the main map, where the hunt's popups go on.
/// </summary>
public class TreasureHuntLevelFlow : LevelFlowBase
{
	public TreasureHuntLevelFlow(LevelProxy levelProxy) : base(levelProxy)
	{
	}

	protected override IEnumerator Logic()
	{
		levelToPlay.Load();
		yield return new Fiber.OnExit(delegate
		{
			levelToPlay.UnLoad();
		});

		LevelStartResult result = null;
		yield return FlowHelper.WaitForLevelStartView(levelToPlay, delegate(LevelStartResult r) { result = r; });
		if (!result.wantToPlay)
		{
			yield break;
		}

		LevelSession playedSession = null;
		yield return FlowHelper.WaitForLevelPlayed(levelToPlay, result.selectedBoosters, delegate(LevelSession s, LevelProxy l) { playedSession = s; }, true, s => levelToPlay.SaveSessionAccomplishment(s.Points, false));
		if (playedSession.MovesUsed > 0 && playedSession.State != LevelSession.SessionState.Completed)
		{
			LivesManager.Instance.UseLife();
		}
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
	}
}

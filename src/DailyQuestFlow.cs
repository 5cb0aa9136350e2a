/*
 * Plays one daily-quest level: it loads the level, shows the start view, plays it, reports
 * completion to the daily quest manager, fades to the main map and shows the completed and daily
 * quest views. The level load and the analytics contexts are undone in an exit handler on every
 * way the fiber ends. If the player chooses to replay, a fresh flow for the same level is
 * enqueued.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using Fibers;

public class DailyQuestFlow : LevelFlowBase
{
    /// <summary>
    /// Passed to DailyQuestView at the end and copied into any replay flow.
    /// </summary>
    private bool showLevelStartViewOnClose;

    public DailyQuestFlow(LevelProxy levelProxy, bool showLevelStartViewOnClose) : base(levelProxy)
    {
        this.showLevelStartViewOnClose = showLevelStartViewOnClose;
    }

    override protected IEnumerator Logic()
    {
        string contextName = "Level" + levelToPlay.DisplayName;

        levelToPlay.Load();
        // Registered right after Load so that backing out at the start view still unloads the
        // level and clears the contexts.
        yield return new Fiber.OnExit(delegate
        {
            levelToPlay.UnLoad();
            Analytics.Instance.RemoveSubContext(contextName);
            Analytics.Instance.InvalidateMissionContext();
        });

        Analytics.Instance.UpdateMissioncontext(levelToPlay);
        Analytics.Instance.AddSubContext(contextName);

        LevelStartResult result = null;
        yield return FlowHelper.WaitForLevelStartView(levelToPlay, delegate(LevelStartResult r) { result = r; });
        // The player declined; returning here still runs the exit handler.
        if (!result.wantToPlay)
        {
            yield break;
        }

        LevelSession playedSession = null;
        LevelProxy nextLevelToPlay = LevelProxy.Invalid;
        yield return FlowHelper.WaitForLevelPlayed(levelToPlay, result.selectedBoosters, delegate(LevelSession s, LevelProxy l)
                                                                                      {
                                                                                          playedSession = s;
                                                                                          // With showResultView false, a completed level
                                                                                          // always yields PlayNextLevel, so nextLevelToPlay
                                                                                          // equals this level mainly when the failed view
                                                                                          // returns ReplayLevel.
                                                                                          nextLevelToPlay = l;
                                                                                      }, false);

        if (playedSession.State == LevelSession.SessionState.Completed)
        {
            // The quest is submitted before the fade, while the session result is fresh.
            DailyQuestManager.Instance.SubmitCurrentDailyQuestCompletion();
        }

        UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
        yield return UIViewManager.Instance.WaitForFadeDown();

        if (playedSession.State == LevelSession.SessionState.Completed)
        {
            // This flow passes no onComplete, so the accomplishment is saved here, after the map
            // has faded in.
            levelToPlay.SaveSessionAccomplishment(playedSession.Points);

            UIViewManager.UIViewState vs = UIViewManager.Instance.ShowView<DailyQuestCompletedView>();
            yield return vs.WaitForClose();
        }

        UIViewManager.Instance.ShowView<DailyQuestView>(showLevelStartViewOnClose);

        // A replay request becomes a new flow with the same flag rather than a loop inside this
        // one.
        if (nextLevelToPlay == levelToPlay)
        {
            Flow.Enqueue(new DailyQuestFlow(levelToPlay, showLevelStartViewOnClose));
        }
    }
}

/*
 * Plays a tournament level: start view, then play with the accomplishment saved on completion. A
 * completed run is stored as the tournament's unsubmitted score, while a failed run with moves
 * made uses a tournament life. It then fades back to the tournament map.
 */
using System;
using System.Collections;
using UnityEngine;
using Synetro;
using Fibers;

public class TournamentLevelFlow : LevelFlowBase
{
    public TournamentLevelFlow(LevelProxy levelProxy) : base(levelProxy)
    {

    }

    override protected IEnumerator Logic()
    {
        levelToPlay.Load();
        yield return new Fiber.OnExit(delegate
        {
            levelToPlay.UnLoad();
            Analytics.Instance.InvalidateMissionContext();
        });

        Analytics.Instance.UpdateMissioncontext(levelToPlay);

        LevelStartResult result = null;
        yield return FlowHelper.WaitForLevelStartView(levelToPlay, delegate(LevelStartResult r) { result = r; });
        if (!result.wantToPlay)
        {
            yield break;
        }

        LevelSession playedSession = null;
        // The next level from WaitForLevelPlayed is ignored; tournament play always returns to the
        // tournament map.
        yield return FlowHelper.WaitForLevelPlayed(levelToPlay, result.selectedBoosters, delegate(LevelSession s, LevelProxy l) { playedSession = s; }, true, (session) => { levelToPlay.SaveSessionAccomplishment(session.Points); });

        if (playedSession.State == LevelSession.SessionState.Completed)
        {
            // The score is stored on the tournament manager rather than submitted here, with the
            // level index as the leaderboard.
            TournamentManager.Instance.PersistedUnsubmittedScore = new LocalScore()
            {
                Leaderboard = playedSession.Level.Index,
                Score = playedSession.Points
            };
        }
        else if (playedSession.MovesUsed > 0)
        {
            // Only reached when the level was not completed and at least one move was made.
            TournamentManager.Instance.UseLife();
        }

        UIViewManager.Instance.FadeAndSwitchView<TournamentMapView>();
        yield return UIViewManager.Instance.WaitForFadeDown();

        // Waits for both halves of the fade, so the fiber ends only after the map has faded back
        // in.
        yield return UIViewManager.Instance.WaitForFadeUp();
    }
}

/*
 * Shared coroutines the level flows use to show the level start view and to play a level from
 * start to end. WaitForLevelPlayed blocks requests while the game view is up, waits for it to
 * close, then shows the result or failed view as asked. It turns the player's choice into the next
 * level through GetNextLevelToPlay. Results come back through callbacks, so callers read them only
 * after yielding the coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public static class FlowHelper
{
    public enum PostLevelAction
    {
        Exit,
        ReplayLevel,
        PlayNextLevel,
    }

    /// <summary>
    /// Example: PlayNextLevel on level 5 gives level 5's NextLevel, ReplayLevel gives level 5
    /// itself, and Exit gives LevelProxy.Invalid.
    /// </summary>
    public static LevelProxy GetNextLevelToPlay(LevelProxy levelPlayed, PostLevelAction action)
    {
        if (action == PostLevelAction.PlayNextLevel)
        {
            return levelPlayed.NextLevel;
        }

        else if (action == PostLevelAction.ReplayLevel)
        {
            return levelPlayed;
        }

        else
        {
            return LevelProxy.Invalid;
        }
    }

    public static IEnumerator WaitForLevelPlayed(LevelProxy level, List<LevelFlowBase.SelectedBooster> pregameBoosters, Action<LevelSession, LevelProxy> whenDone,
                                                    bool showResultView = true, Action<LevelSession> onComplete = null, bool showFailedView = true)
    {
        // Paired with the += false after the game view closes, which brackets the time the level
        // is being played.
        RequestControl.isRequestsBlocked += true;
        LevelSession session = new LevelSession(level, pregameBoosters);

        GameEventManager.Instance.Emit(GameEventType.LevelStart, level.Index, 1);

        UIViewManager.Instance.FadeAndSwitchView<GameBackgroundView>(level);
        yield return UIViewManager.Instance.WaitForFadeDown();

        UIViewManager.Instance.ShowView<GameView>(session);
        yield return UIViewManager.Instance.WaitForFadeUp();

        GameView view = UIViewManager.Instance.FindView<GameView>();
        // If no game view is found the wait ends at once; otherwise it polls every frame until the
        // view sets a closing result.
        while (view != null && view.ClosingResult == null)
        {
            yield return null;
        }
        RequestControl.isRequestsBlocked += false;
        AudioManager.Instance.SetMusic(null, true);

        // Exit is the default, which also covers a session that is neither completed nor failed.
        PostLevelAction action = PostLevelAction.Exit;

        if (session.State == LevelSession.SessionState.Completed)
        {
            if (onComplete != null)
            {
                // onComplete runs before any result view is shown, so saves and leaderboard
                // submissions happen first.
                onComplete(session);
            }

            if (showResultView)
            {
                SingletonAsset<SoundDatabase>.Instance.victoryScreenJingle.Play();
                LeavesEffect.Parameters leaves = new LeavesEffect.Parameters();
                EffectPool.Instance.SpawnEffect("LeavesEffect", Vector3.zero, 25, leaves);
                UIViewManager.Instance.FadeAndSwitchView<LevelResultView>(session);
                yield return UIViewManager.Instance.WaitForFadeDown();
                // The leaves effect is released only after the result view has faded in.
                leaves.Wait = false;

                LevelResultView resultView = UIViewManager.Instance.FindView<LevelResultView>();

                while (resultView.ClosingResult == null)
                {
                    yield return null;
                }

                // The closing result is cast directly to PostLevelAction, so the result view must
                // close with one of its values.
                action = (PostLevelAction)resultView.ClosingResult;
            }
            else
            {
                // Without a result view, completion always moves on to the next level.
                action = PostLevelAction.PlayNextLevel;
            }
        }
        else if (session.State == LevelSession.SessionState.Failed)
        {
            if (showFailedView)
            {
                SingletonAsset<SoundDatabase>.Instance.failedLevelJingle.Play();
                UIViewManager.Instance.FadeAndSwitchView<LevelFailedView>();
                yield return UIViewManager.Instance.WaitForFadeDown();

                LevelFailedView resultView = UIViewManager.Instance.FindView<LevelFailedView>();
                while (resultView.ClosingResult == null)
                {
                    yield return null;
                }

                action = (PostLevelAction)resultView.ClosingResult;
            }
            else
            {
                // Without a failed view, failure always exits.
                action = PostLevelAction.Exit;
            }
        }

        // Runs for every outcome: the end event, an interstitial request and a cloud sync come
        // before whenDone is invoked last.
        GameEventManager.Instance.Emit(GameEventType.LevelEnd, level.Index, 1);
        Director.Get<AdManager>().RequestSceneTransitionInterstitial();
        Director.Get<CloudSynchronizer>().SyncCloud();
        LevelProxy nextLevel = GetNextLevelToPlay(level, action);
        whenDone(session, nextLevel);
    }

    public static IEnumerator WaitForLevelStartView(LevelProxy level, Action<LevelFlowBase.LevelStartResult> whenDone)
    {
        UIViewManager.UIViewState vs = UIViewManager.Instance.ShowView<LevelStartView>(new LevelStartView.Input() { levelToPlay = level });
        yield return vs.WaitForClose();

        // The as cast gives null when the closing result is not a LevelStartResult.
        whenDone(vs.ClosingResult as LevelFlowBase.LevelStartResult);
    }
}

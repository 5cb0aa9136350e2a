/*
 * Plays the current level of a gate. It loads the gate and its level, sets the gate analytics
 * context, runs the start view and the level, and on completion saves the score, logs progress and
 * adds a gate key. It then returns to the main map focused on the current gate. When that
 * completion finishes the gate, it shows the gate view and, on unlock, the unlocked view with the
 * avatar moved. The exit handler restores the main context and unloads both the level and the
 * gate.
 */
using UnityEngine;
using System.Collections;
using Fibers;

public class GateLevelFlow : Flow
{
    #region fields

    #endregion

    #region constructor

    /// <summary>
    /// The gate is kept for Logic, which loads it first and unloads it last in the exit handler.
    /// </summary>
    public GateLevelFlow(LevelProxy gate)
    {
        this.gate = gate;
    }
    #endregion

    #region top lvl logic

    override protected IEnumerator Logic()
    {
        gate.Load();

        Analytics.Instance.SetMasterContext(Analytics.MasterContext.Gate);
        // The level played comes from the gate manager, not from the gate passed in.
        LevelProxy levelToPlay = GateManager.Instance.CurrentGateLevel;
        levelToPlay.Load();
        Analytics.Instance.AddSubContext("level");

        Analytics.Instance.UpdateMissioncontext(levelToPlay);

        // Registered after both loads and the context changes, so every exit path, including
        // declining at the start view, reverses all of them.
        yield return new Fiber.OnExit(delegate
       {
           levelToPlay.UnLoad();
           Analytics.Instance.RemoveSubContext("level");
           Analytics.Instance.SetMasterContext(Analytics.MasterContext.Main);
           Analytics.Instance.InvalidateMissionContext();
           gate.UnLoad();
       });

        LevelFlowBase.LevelStartResult result = null;
        yield return FlowHelper.WaitForLevelStartView(levelToPlay, delegate(LevelFlowBase.LevelStartResult r) { result = r; });
        if (!result.wantToPlay)
        {
            yield break;
        }

        LevelSession playedSession = null;
        yield return FlowHelper.WaitForLevelPlayed(levelToPlay, result.selectedBoosters, delegate(LevelSession s, LevelProxy l)
                                                                                        {
                                                                                            // Only the session is kept; the next level from
                                                                                            // WaitForLevelPlayed goes unused because the map
                                                                                            // focus comes from the gate manager.
                                                                                            playedSession = s;
                                                                                        }, true, (s) =>
                                                                                        {
                                                                                            levelToPlay.SaveSessionAccomplishment(s.Points, false);
                                                                                            LeaderboardManager.Instance.SubmitScore(s.Points, s.Level.Index);
                                                                                            if (s.FirstTimeCompleted)
                                                                                            {
                                                                                                // When the gate level has no next level, the
                                                                                                // farthest unlocked main level is logged as reached
                                                                                                // instead.
                                                                                                if (!s.Level.NextLevel.IsValid)
                                                                                                {
                                                                                                    Analytics.Instance.LogReachedLevel(SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelProxy());
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    Analytics.Instance.LogReachedLevel(s.Level.NextLevel);
                                                                                                }
                                                                                                Analytics.Instance.LogLevelCompletedFirstTime(s.Level);
                                                                                            }
                                                                                            // Every completion adds a key and resets the gate
                                                                                            // timer before CurrentGateComplete is read below.
                                                                                            GateManager.Instance.AddKey(string.Empty);
                                                                                            GateManager.Instance.ResetTimer();
                                                                                        });

        // A life is used only when at least one move was made and the level was not completed, so
        // quitting before the first move costs nothing.
        if (playedSession.MovesUsed > 0 && playedSession.State != LevelSession.SessionState.Completed)
        {
            LivesManager.Instance.UseLife();
        }

        LevelProxy focus = GateManager.Instance.GetCurrentGate();
        // A completed gate opens the map on the level after the gate; otherwise the map opens on
        // the gate itself.
        UIViewManager.Instance.FadeAndSwitchView<MainMapView>(new MapViewBase.MapViewInitData()
        {
            levelToFocus = focus,
            lastLevelPlayedType = "gate",
            didProgress = GateManager.Instance.CurrentGateComplete,
            levelToShowAtStartup = GateManager.Instance.CurrentGateComplete ? focus.NextLevel : focus,
        });
        yield return UIViewManager.Instance.WaitForFadeDown();

        MainMapView mapView = UIViewManager.Instance.FindView<MainMapView>();

        // The gate view appears only when this session completed and the gate is now complete.
        if (playedSession.State == LevelSession.SessionState.Completed && GateManager.Instance.CurrentGateComplete)
        {
            UIViewManager.UIViewState gateview = UIViewManager.Instance.ShowView<GateView>(true);
            yield return gateview.WaitForClose();
            // A null closing result counts as not unlocking.
            if (gateview.ClosingResult != null && (GateView.GateCloseResult)gateview.ClosingResult == GateView.GateCloseResult.UnLock)
            {
                yield return ShowUnlockViewAndMoveAvatar();
            }
        }
        else
        {
            // In every other case the map's StartupFlowFinished callback is replaced with one that
            // does nothing.
            mapView.StartupFlowFinished = delegate(bool flowBroken)
                          {
                          };
        }
    }

    /// <summary>
    /// Refreshes the request filter, saves the main level database and refreshes the map before
    /// placing the avatar, then waits for the gate unlocked view to close.
    /// </summary>
    public static IEnumerator ShowUnlockViewAndMoveAvatar()
    {
        Director.Get<FacebookRequestManager>().RefreshRequestFilter();
        SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().Save();
        MainMapView map = UIViewManager.Instance.FindView<MainMapView>();
        map.RefreshMap();
        LevelProxy farthest = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelProxy();

        MapAvatarController avatarController = map.GetComponent<MapAvatarController>();
        // The avatar goes on the level just before the farthest unlocked one, read after the save
        // and refresh above.
        avatarController.UpdatePlayerAvatar(farthest.PreviousLevel.Index);

        UIViewManager.UIViewState vs = UIViewManager.Instance.ShowView<GateUnlockedView>();
        yield return vs.WaitForClose();
    }

    #endregion

    #region vars

    /// <summary>
    /// Set only by the constructor.
    /// </summary>
    private LevelProxy gate;

    #endregion
}

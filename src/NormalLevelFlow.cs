/*
 * Plays a normal main-map level. It can show the start view, runs the level, and on completion
 * saves the score, submits it to the leaderboard, logs first-time progress and may emit a
 * first-place event. It then uses a life after a failed attempt, refreshes level-rush progress and
 * fades to the main map. The map focuses on the chosen next level, limited to the farthest
 * unlocked level. The exit handler unloads the level and removes the analytics sub context.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Fibers;

public class NormalLevelFlow : LevelFlowBase
{
    #region fields

    #endregion

    #region constructor

    /// <summary>
    /// With skipStartView set, the level is played at once with a default LevelStartResult.
    /// </summary>
    public NormalLevelFlow(LevelProxy levelProxy, bool skipStartView = false) : base(levelProxy)
    {
        this.skipStartView = skipStartView;
    }
    #endregion

    #region top lvl logic

    override protected IEnumerator Logic()
    {
        string contextName = "Level";

        levelToPlay.Load();
        // Registered right after Load so that every later yield break still unloads the level.
        yield return new Fiber.OnExit(delegate
       {
           levelToPlay.UnLoad();
           Analytics.Instance.RemoveSubContext(contextName);
           Analytics.Instance.InvalidateMissionContext();
       });

        Analytics.Instance.UpdateMissioncontext(levelToPlay);
        Analytics.Instance.SetMasterContext(Analytics.MasterContext.Main);
        Analytics.Instance.AddSubContext(contextName);

        LevelStartResult result = null;
        if (!skipStartView)
        {
            // An invalid level ends the flow before its start view is shown.
            if (!levelToPlay.IsValid)
            {
                yield break;
            }
            yield return FlowHelper.WaitForLevelStartView(levelToPlay, delegate(LevelStartResult r) { result = r; });
            if (!result.wantToPlay)
            {
                yield break;
            }
        }
        else
        {
            // A new LevelStartResult takes the place of the player's choice, so its boosters are
            // whatever it defaults to.
            result = new LevelStartResult();
        }

        LevelSession playedSession = null;
        LevelProxy nextLevelToPlay = LevelProxy.Invalid;
        yield return FlowHelper.WaitForLevelPlayed(levelToPlay, result.selectedBoosters, delegate(LevelSession s, LevelProxy l)
                                                                                        {
                                                                                            playedSession = s;
                                                                                            nextLevelToPlay = l;
                                                                                        }, true, (s) =>
                                                                                        {
                                                                                            levelToPlay.SaveSessionAccomplishment(s.Points, false);
                                                                                            LeaderboardManager.Instance.SubmitScore(s.Points, s.Level.Index);
                                                                                            // Reached-level logging needs a valid next level;
                                                                                            // the first completion itself is always logged.
                                                                                            if (s.FirstTimeCompleted)
                                                                                            {
                                                                                                if (s.Level.NextLevel.IsValid)
                                                                                                {
                                                                                                    Analytics.Instance.LogReachedLevel(s.Level.NextLevel);
                                                                                                }
                                                                                                Analytics.Instance.LogLevelCompletedFirstTime(s.Level);
                                                                                            }
                                                                                            int levelIndex = s.Level.Index;
                                                                                            // First place counts only when the level has at
                                                                                            // least two scores, so a lone score at placement 1
                                                                                            // emits no event.
                                                                                            if (LeaderboardManager.Instance.GetNumberOfScores(levelIndex) >= 2 && LeaderboardManager.Instance.GetPlacement(levelIndex) == 1)
                                                                                            {
                                                                                                GameEventManager.Instance.Emit(GameEventType.FirstPlaceOnLeaderboard, levelIndex, 1);
                                                                                            }
                                                                                        });

        // A life is used only after at least one move on a level that was not completed.
        if (playedSession.MovesUsed > 0 && playedSession.State != LevelSession.SessionState.Completed)
        {
            LivesManager.Instance.UseLife();
        }

        LevelRushManagerBase.Instance.RefreshPlayerProgress();
        // Progression is shown only on a first completion, and is turned off below when the played
        // level is at or past the farthest unlocked one.
        bool showProgression = playedSession.FirstTimeCompleted;
        LevelProxy farthestUnlocked = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelProxy();
        // Example: with farthest unlocked index 40, playing index 40 or above replaces the chosen
        // next level with index 40 and drops progression; playing index 12 keeps the player's
        // choice.
        if (levelToPlay.Index >= farthestUnlocked.Index)
        {
            nextLevelToPlay = farthestUnlocked;
            showProgression = false;
        }
        // No fade wait follows, so Logic ends as soon as the switch to the map begins.
        UIViewManager.Instance.FadeAndSwitchView<MainMapView>(
            new MapViewBase.MapViewInitData
            {
                didProgress = showProgression,
                levelToShowAtStartup = nextLevelToPlay,
                levelToFocus = nextLevelToPlay,
                lastLevelPlayedType = LEVEL_TYPE_NORMAL
            }
        );
    }

    #endregion

    #region vars
    /// <summary>
    /// Read once in Logic to decide between the start view and a default start result.
    /// </summary>
    private bool skipStartView;
    #endregion
}

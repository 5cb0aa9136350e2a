/*
 * Runs a level-rush feature on top of FeatureManager. One instance is created through
 * CreateInstance and registered as the source of persisted state, and the game then starts,
 * progresses and ends the rush through it. Reward milestones in LevelRushConfig are level offsets
 * relative to PersistableState.StartLevel, so spawning presents, checking claims and claiming all
 * translate through GetLevelIndexFromRewardIndex. Claims advance LatestRewardClaimed one index at
 * a time and are saved before the reward is granted, and claiming the last reward ends the rush.
 * Subclasses supply levels, config, views and the actual Save, and PersistableState reconciles
 * local and other copies when they are merged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.MiniJSON;
using Fibers;
using Synetro;
using UnityEngine;

public abstract class LevelMetaData
{
}

/// <summary>
/// Base class for LevelRush managers
/// </summary>
public abstract class LevelRushManagerBase
{
    #region Static

    public const string FEATURE_NAME = "level-rush";

    public static LevelRushManagerBase Instance { get; private set; }

    public static T CreateInstance<T>(FeatureManager featureManager) where T : LevelRushManagerBase, new()
    {
        // Only one manager may exist: a second call throws rather than replacing Instance, which
        // the registered retriever and PersistableState.Save both read.
        if (Instance != null) throw new Exception("Instance already exists!");

        Instance = new T();
        // The lambda reads Instance each time it is invoked, so FeatureManager gets the state of
        // the subclass created here.
        featureManager.RegisterFeaturePersistableStataRetriever(()=>Instance.GetPersistableState());
        
        return Instance as T;
    }

    #endregion

    public void StartLocalLevelRush()
    {
        // Starts a client-side schedule capped by the config's maximum play time, then anchors the
        // rush at the farthest unlocked level with zero progress.
        FeatureManager.Instance.StartLocalFeature(FEATURE_NAME, GetPersistableState(), Instance.LevelRushConfig.MaxPlayTimeDuration);

        GetPersistableState().StartLevel = FarthestUnlockedLevelIndex;
        GetPersistableState().Progress = 0;

        Save();
    }

    public int SecondsLeft { get { return FeatureManager.Instance.SecondsLeftToEnd(FEATURE_NAME); } }

    /// <summary>
    /// True once the player reaches the level of the next unclaimed reward, e.g. StartLevel 10,
    /// next reward offset 3 and farthest unlocked 13 give true; past the last reward the lookup
    /// returns int.MaxValue, so this is false.
    /// </summary>
    bool HasUnclaimedRewards
    {
        get
        {
            int levelIndex_HighestClaimable = GetLevelIndexFromRewardIndex(GetPersistableState().LatestRewardClaimed + 1);
            return FarthestUnlockedLevelIndex >= levelIndex_HighestClaimable;
        }
    }

    public abstract int FarthestUnlockedLevelIndex { get; }
    public abstract int MaxAvailableLevel { get; }


    public void StartLevelRush()
    {
        FeatureManager.Instance.StartFeature(FEATURE_NAME);

        GetPersistableState().StartLevel = FarthestUnlockedLevelIndex;
        GetPersistableState().Progress = 0;

        Save();
    }

    public void EndLevelRush()
    {
        FeatureManager.Instance.EndFeature(FEATURE_NAME);
        // A fresh PersistableState sets StartLevel, Progress and LatestRewardClaimed back to -1.
        Save(new PersistableState());
    }

    public bool ShouldStartLevelRush()
    {
        // Checks run in order: feature switched on, required displayed level reached, and room
        // left for the first reward; FeatureManager is asked only if all pass.
        if (!LevelRushConfig.FeatureEnabled)
            return false;

        if (GetHumanNumberFromLevelIndex(FarthestUnlockedLevelIndex) < LevelRushConfig.LevelRequired)
            return false;

        // Example: farthest unlocked 40, first reward offset 5 and MaxAvailableLevel 45 give 45 >=
        // 45, so the rush does not start.
        if (FarthestUnlockedLevelIndex + LevelRushConfig.LevelRushRewards[0].LevelIndex >= MaxAvailableLevel)
            return false;

        return FeatureManager.Instance.ShouldStart(FEATURE_NAME);
    }

    public bool ShouldEndLevelRush()
    {
        return FeatureManager.Instance.ShouldEnd(GetPersistableState());
    }

    public int GetLastAvailableRewardIndex()
    {
        // Scans from the last reward down and returns the highest index whose level is below
        // LevelCount, or -1 when none is.
        for (int i = LevelRushConfig.LevelRushRewards.Count - 1; i >= 0; i--)
        {
            LevelRushConfig.Reward reward = LevelRushConfig.LevelRushRewards[i];

            int rewardLevel = GetLevelIndexFromReward(reward);
            if (rewardLevel < LevelCount)
                return i;
        }

        return -1;
    }

    public void RefreshPlayerProgress()
    {
        // Progress is the number of levels gained since the start, e.g. StartLevel 10 and farthest
        // unlocked 14 give 4; -1 marks that no rush is active.
        if (FeatureManager.Instance.IsFeatureActiveOnClient(FEATURE_NAME))
            GetPersistableState().Progress = FarthestUnlockedLevelIndex - GetPersistableState().StartLevel;
        else
            GetPersistableState().Progress = -1;

        Save();
    }

    public List<LevelRushPresent> SpawnPresentsIfNeeded()
    {
        // Returns null, not an empty list, when the rush is inactive, so callers must check.
        if (!FeatureManager.Instance.IsFeatureActiveOnClient(FEATURE_NAME)) return null;

        List<LevelRushPresent> layedPresents = new List<LevelRushPresent>();

        foreach (LevelRushConfig.Reward reward in LevelRushConfig.LevelRushRewards)
        {
            if (IsRewardClaimed(reward)) continue;

            int rewardLevelIndex = GetLevelIndexFromReward(reward);
            // Rewards whose level lies beyond the last existing level get no present.
            if (rewardLevelIndex >= LevelCount) continue;

            LevelRushPresent present = SpawnPresent(reward);
            present.rewardIndex = GetRewardIndex(reward);

            layedPresents.Add(present);
        }

        return layedPresents;
    }

    public IEnumerator TryClaimReward(Action<bool> didClaimReward = null)
    {
        if (!FeatureManager.Instance.IsFeatureActiveOnClient(FEATURE_NAME)) yield break;
        if(!HasUnclaimedRewards) yield break;

        // Only the next reward in order can be claimed. The index is saved before ClaimReward
        // runs, so a later call moves on to the following reward even if ClaimReward does not
        // finish.
        int rewardIndex = GetPersistableState().LatestRewardClaimed + 1;
        if (rewardIndex >= LevelRushConfig.LevelRushRewards.Count) yield break;

        GetPersistableState().LatestRewardClaimed = rewardIndex;
        Save();

        yield return ClaimReward(LevelRushConfig.LevelRushRewards[rewardIndex]);
        // The callback is passed only to the outer call and the recursive claim gets none, so it
        // fires at most once and only with true.
        if(didClaimReward != null) didClaimReward(true);

        // Claiming the final reward ends the rush and resets the persisted state.
        if (rewardIndex >= LevelRushConfig.LevelRushRewards.Count - 1)
        {
            EndLevelRush();
            yield break;
        }

        // user may have unlocked multiple rewards (if tournament is still going into next level). 
        // recursively check to see if there are as many rewards as levels user has unlocked
        if (HasUnclaimedRewards)
            yield return TryClaimReward();
    }

    /// <summary>
    /// Claims are made in order, so any reward at or below LatestRewardClaimed counts as claimed.
    /// </summary>
    bool IsRewardClaimed(LevelRushConfig.Reward reward)
    {
        int highestRewardClaimed = GetPersistableState().LatestRewardClaimed;
        int rewardIndex = GetRewardIndex(reward);
        return highestRewardClaimed >= rewardIndex;
    }

    protected abstract IEnumerator ClaimReward(LevelRushConfig.Reward reward);
    protected abstract LevelRushPresent SpawnPresent(LevelRushConfig.Reward reward);

    protected int GetLevelIndexFromReward(LevelRushConfig.Reward reward)
    {
        return GetLevelIndexFromRewardIndex(GetRewardIndex(reward));
    }

    /// <summary>
    /// Offsets are added to StartLevel, e.g. offset 5 with StartLevel 20 gives 25. An index past
    /// the list returns int.MaxValue, so it compares as unreachable.
    /// </summary>
    public int GetLevelIndexFromRewardIndex(int rewardIndex)
    {
        if (rewardIndex >= LevelRushConfig.LevelRushRewards.Count)
            return int.MaxValue;
        
        return LevelRushConfig.LevelRushRewards[rewardIndex].LevelIndex + GetPersistableState().StartLevel;
    }

    protected abstract int LevelCount { get; }

    /// <summary>
    /// This is to returns the number to be displayed, 1 based, for the given level. 
    /// </summary>
    public abstract int GetHumanNumberFromLevelIndex(int levelIndex);

    public bool IsLevelIndexReward(int levelIndex)
    {
        foreach (LevelRushConfig.Reward reward in LevelRushConfig.LevelRushRewards)
        {
            int rewardLevelIndex = GetLevelIndexFromReward(reward);
            if(rewardLevelIndex == levelIndex) return true;
        }

        return false;
    }

    public int GetRewardIndex(LevelRushConfig.Reward reward)
    {
        // Gives -1 for a reward not found in the configured list.
        return LevelRushConfig.LevelRushRewards.IndexOf(reward);
    }

    [SettingsProvider("lr")]
    public class PersistableState : FeatureManager.IRunningFeaturePersistableState
    {
        /// <summary>
        /// Every counter starts at -1, meaning no start level, no progress and no reward claimed.
        /// </summary>
        public PersistableState()
        {
            StartLevel = -1;
            Progress = -1;
            LatestRewardClaimed = -1;
            ClientStartDate = DateHelper.DefaultTime;
            RunningFeature = new FeatureManager.FeatureScheduleInfo();
        }

        [JsonSerializable("sl")] public int StartLevel { get; set; }
        [JsonSerializable("rl")] public int Progress { get; set; }
        [JsonSerializable("lrc")] public int LatestRewardClaimed { get; set; }
        [JsonSerializable("csd")] public DateTime ClientStartDate { get; set; }
        [JsonSerializable("rf")] public FeatureManager.FeatureScheduleInfo RunningFeature { get; set; }

        public string GetFeatureName()
        {
            return FEATURE_NAME;
        }

        /// <summary>
        /// Compares every persisted field; other is dereferenced, so it must not be null.
        /// </summary>
        public bool DataEquals(PersistableState other)
        {
            if (StartLevel != other.StartLevel) return false;
            if(LatestRewardClaimed != other.LatestRewardClaimed) return false;
            if(Progress != other.Progress) return false;
            if(ClientStartDate != other.ClientStartDate) return false;
            if(!RunningFeature.Equals(other.RunningFeature)) return false;
            return true;
        }

        public void MergeFromOther(PersistableState newest, PersistableState last)
        {
            // Merges with the newest copy, using the main level database state to rebuild
            // StartLevel.
            MergeOtherIntoThis(newest, UserSettingsManager.Get<MainLevelDatabase.PersistableState>());
        }

        public void MergeOtherIntoThis(PersistableState other, MainLevelDatabase.PersistableState lds)
        {
            FeatureMergeUtil.Merge(this, other, result =>
            {
                switch (result.MergeResult)
                {
                    case FeatureMergeUtil.MergeResult.TakeLocal:
                        // We need to recalculate StartLevel if we are keeping with local client tournament data
                        StartLevel = (lds._farthestCompletedLevelId + 1) - Progress;
                        break;
                    case FeatureMergeUtil.MergeResult.TakeOther:
                        Progress = other.Progress;
                        // StartLevel is rebuilt so that progress ends at the level after the
                        // farthest completed one, e.g. farthest completed 29 and Progress 4 give
                        // (29 + 1) - 4 = 26.
                        StartLevel = (lds._farthestCompletedLevelId + 1 ) - Progress;
                        LatestRewardClaimed = other.LatestRewardClaimed;
                        break;
                    case FeatureMergeUtil.MergeResult.Merge:
                        // Merge keeps the larger progress and the larger claimed-reward index from
                        // either copy.
                        Progress = Mathf.Max(other.Progress, Progress);
                        StartLevel = (lds._farthestCompletedLevelId + 1) - Progress;
                        LatestRewardClaimed = Mathf.Max(other.LatestRewardClaimed, LatestRewardClaimed);
                        break;
                }
            });

            // Runs after every merge, whatever its outcome, when a listener is set.
            if (OnStartDateChanged != null) OnStartDateChanged();
        }

        public void Save()
        {
            // Saving goes through the singleton, so CreateInstance must have run first.
            Instance.Save();
        }

        public void Reset()
        {
            Instance.Save(new PersistableState());
        }

        public Action OnStartDateChanged;
    }

    public abstract void ShowPresentInfoView(int rewardIndex);

    public abstract LevelRushManagerBase.PersistableState GetPersistableState();
    public abstract LevelRushConfig LevelRushConfig { get; }


    public abstract IEnumerator ShowLevelRushEndedView();
    public abstract IEnumerator ShowLevelRushStartedView();
    /// <summary>
    /// EndLevelRush and Reset pass a new PersistableState here; the other callers pass nothing.
    /// </summary>
    protected abstract void Save(PersistableState newState = null);
}

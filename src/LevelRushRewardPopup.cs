/*
 * Map popup that, when the feature is enabled and the newly unlocked level index is a reward
 * level, queues the manager's TryClaimReward coroutine in the popup flow. It registers itself with
 * MapPopupManager on construction.
 */
using NinjaUI;

public class LevelRushRewardPopup : MapPopupManager.IMapPopup
{
    private readonly LevelRushManager levelRushManager;

    public LevelRushRewardPopup(LevelRushManager levelRushManager)
    {
        this.levelRushManager = levelRushManager;
        MapPopupManager.Instance.RegisterPopupObject(this);
    }

    public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
    {
        if (!LevelRushManager.Instance.LevelRushConfig.FeatureEnabled)
        {
            return;
        }
        
        if (levelRushManager.IsLevelIndexReward(unlockedLevelIndex))
        {
            popupFlow.AddPopup(levelRushManager.TryClaimReward());
        }
    }
}

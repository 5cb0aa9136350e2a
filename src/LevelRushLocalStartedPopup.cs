/*
 * Map popup that starts a local level rush when a newly unlocked level matches a configured
 * trigger level. The constructor registers it with MapPopupManager. On each unlock, TryShowPopup
 * checks the feature flag and the trigger levels. On a match, it queues a coroutine that starts
 * the local rush and then plays the started view.
 */
using System.Collections;
using NinjaUI;
using Synetro;

public class LevelRushLocalStartedPopup : MapPopupManager.IMapPopup 
{
    private readonly LevelRushManager levelRushManager;

    public LevelRushLocalStartedPopup(LevelRushManager levelRushManager)
    {
        this.levelRushManager = levelRushManager;

        MapPopupManager.Instance.RegisterPopupObject(this);
    }

    private bool ShouldShowPopup(int unlockedLevelIndex)
    {
        if (!levelRushManager.LevelRushConfig.FeatureEnabled)
        {
            return false;
        }
        
        if (levelRushManager.LevelRushConfig.UseTriggerLevels)
        {
            foreach (var level in levelRushManager.LevelRushConfig.TriggerLevels)
            {
                // The comparison uses human level numbers, not indices: with trigger levels 20 and
                // 40, an index whose human number is 20 returns true, and when UseTriggerLevels is
                // off nothing matches.
                if (levelRushManager.GetHumanNumberFromLevelIndex(unlockedLevelIndex) == level)
                {
                    return true;
                }
            }
        }

        return false;
    }
    
    private IEnumerator ShowPopup()
    {
        levelRushManager.StartLocalLevelRush();
        yield return levelRushManager.ShowLevelRushStartedView();
    }
    
    public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
    {
        if (!LevelRushManager.Instance.LevelRushConfig.FeatureEnabled)
        {
            return;
        }
        
        if (ShouldShowPopup(unlockedLevelIndex))
        {
            popupFlow.AddPopup(ShowPopup());
        }
    }
}

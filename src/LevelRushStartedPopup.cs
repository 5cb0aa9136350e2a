/*
 * Map popup that starts a level rush through the manager and then shows the started view with its
 * present drop. It queues only when the feature is enabled, the manager says a rush should start,
 * and the level-rush feature is not already active on the client.
 */
using System.Collections;
using NinjaUI;
using UnityEngine;

public class LevelRushStartedPopup : MapPopupManager.IMapPopup 
{
    private readonly LevelRushManager levelRushManager;

    public LevelRushStartedPopup(LevelRushManager levelRushManager)
    {
        this.levelRushManager = levelRushManager;

        MapPopupManager.Instance.RegisterPopupObject(this);
    }
    
    private IEnumerator ShowPopup()
    {
        levelRushManager.StartLevelRush();
        yield return levelRushManager.ShowLevelRushStartedView();
    }
    
    public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
    {
        if (!LevelRushManager.Instance.LevelRushConfig.FeatureEnabled)
        {
            return;
        }
        
        if (levelRushManager.ShouldStartLevelRush() && !FeatureManager.Instance.IsFeatureActiveOnClient("level-rush"))
        {
            popupFlow.AddPopup(ShowPopup());
        }
    }
}

/*
 * Map popup that reopens the level rush start view, with true as its parameter, when the
 * level-rush feature is active on the client and its saved state has not reached its end. Unlike
 * the started popups, it starts nothing and drops no presents.
 */
using System.Collections;
using NinjaUI;

public class LevelRushStartupPopup : MapPopupManager.IMapPopup
{
    public LevelRushStartupPopup()
    {
        MapPopupManager.Instance.RegisterPopupObject(this);
    }

    // This popup is showed when the game is closed while the Level Rush is active
    public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
    {
        if (!LevelRushManager.Instance.LevelRushConfig.FeatureEnabled)
        {
            return;
        }

        if (FeatureManager.Instance.IsFeatureActiveOnClient("level-rush") && !FeatureManager.Instance.ShouldEnd(LevelRushManager.Instance.GetPersistableState()))
        {
            popupFlow.AddPopup(ShowPopup());
        }
    }

    private IEnumerator ShowPopup()
    {
        yield return UIViewManager.Instance.ShowView<LevelRushStartView>(true).WaitForClose();
    }
}

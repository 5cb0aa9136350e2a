/*
 * Queues a popup on the map's popup flow when a running level rush should end; the popup shows the
 * ended view, then ends the rush. It registers itself when constructed.
 */
using System.Collections;

/// <summary>
/// When a running Level Rush is over, tells the player so and ends it.
/// </summary>
public class LevelRushEndedPopup : MapPopupManager.IMapPopup
{
	private readonly LevelRushManager levelRushManager;

	public LevelRushEndedPopup(LevelRushManager levelRushManager)
	{
		this.levelRushManager = levelRushManager;
		// MapPopupManager.Instance must already exist, since only its constructor sets it.
		MapPopupManager.Instance.RegisterPopupObject(this);
	}

	public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
	{
		if (!levelRushManager.LevelRushConfig.FeatureEnabled)
		{
			return;
		}

		if (FeatureManager.Instance.IsFeatureActiveOnClient(LevelRushManagerBase.FEATURE_NAME) && levelRushManager.ShouldEndLevelRush())
		{
			popupFlow.AddPopup(ShowPopup());
		}
	}

	private IEnumerator ShowPopup()
	{
		// EndLevelRush runs only after the ended view's coroutine finishes.
		yield return levelRushManager.ShowLevelRushEndedView();
		levelRushManager.EndLevelRush();
	}
}

using System.Collections;

/// <summary>
/// The treasure hunt's map popups; each registers itself with MapPopupManager when made.
/// </summary>
public static class TreasureHuntPopups
{
	// Starts a hunt the server has on, when the popup runs.
	public class TreasureHuntStartPopup : MapPopupManager.IMapPopup
	{
		public TreasureHuntStartPopup()
		{
			MapPopupManager.Instance.RegisterPopupObject(this);
		}

		public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
		{
			if (TreasureHuntManager.Instance.ShouldStart())
			{
				popupFlow.AddPopup(TreasureHuntManager.Instance.Start());
			}
		}
	}

	// Ends the hunt once its levels are done or its time is up.
	public class TreasureHuntEndPopup : MapPopupManager.IMapPopup
	{
		public TreasureHuntEndPopup()
		{
			MapPopupManager.Instance.RegisterPopupObject(this);
		}

		public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
		{
			if (TreasureHuntManager.Instance.ShouldEnd())
			{
				popupFlow.AddPopup(TreasureHuntManager.Instance.End());
			}
		}
	}

	// While a hunt runs, each return to the map shows it again, with its next level to play.
	public class TreasureHuntSessionStartPopup : MapPopupManager.IMapPopup
	{
		public TreasureHuntSessionStartPopup()
		{
			MapPopupManager.Instance.RegisterPopupObject(this);
		}

		public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
		{
			if (TreasureHuntManager.Instance.IsActive && !TreasureHuntManager.Instance.ShouldEnd())
			{
				popupFlow.AddPopup(TreasureHuntManager.Instance.Provider.ShowEventStartView());
			}
		}
	}
}

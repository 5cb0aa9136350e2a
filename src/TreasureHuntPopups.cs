using System.Collections;

/// <summary>
/// The treasure hunt's map popups; each registers itself with MapPopupManager when made.
/// </summary>
public static class TreasureHuntPopups
{
	public abstract class Popup : MapPopupManager.IMapPopup
	{
		protected Popup()
		{
			MapPopupManager.Instance.RegisterPopupObject(this);
		}

		protected static TreasureHuntManager Manager
		{
			get { return TreasureHuntManager.Instance; }
		}

		protected abstract bool ShouldShow { get; }

		protected abstract IEnumerator Show();

		public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow)
		{
			if (ShouldShow)
			{
				popupFlow.AddPopup(Show());
			}
		}
	}

	// Starts a hunt the server has on, when the popup runs.
	public class TreasureHuntStartPopup : Popup
	{
		protected override bool ShouldShow { get { return Manager.ShouldStart(); } }

		protected override IEnumerator Show() { return Manager.Start(); }
	}

	// Ends the hunt once its levels are done or its time is up.
	public class TreasureHuntEndPopup : Popup
	{
		protected override bool ShouldShow { get { return Manager.ShouldEnd(); } }

		protected override IEnumerator Show() { return Manager.End(); }
	}

	// While a hunt runs, each return to the map shows it again, with its next level to play.
	public class TreasureHuntSessionStartPopup : Popup
	{
		protected override bool ShouldShow { get { return Manager.IsActive && !Manager.ShouldEnd(); } }

		protected override IEnumerator Show() { return Manager.Provider.ShowEventStartView(); }
	}
}

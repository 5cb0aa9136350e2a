using System.Collections;
using System.Collections.Generic;
using Synetro;

/// <summary>
/// Runs the popups of the map's startup: the progress animation, then every popup that a
/// registered source queues for this return to the map, one after another.
/// </summary>
public class MapPopupManager
{
	/// <summary>
	/// A source of map popups (booster unlocked, level rush...). It queues its popups on the flow
	/// when it has something to show.
	/// </summary>
	public interface IMapPopup
	{
		void TryShowPopup(int unlockedLevelIndex, PopupFlow popupFlow);
	}

	/// <summary>
	/// The map whose popups run.
	/// </summary>
	public interface IPopupManagerProvider
	{
		IEnumerator AnimateProgress();
		PopupConfig PopupConfig { get; }
	}

	/// <summary>
	/// Remote configuration of the map popups.
	/// </summary>
	[ConfigProvider("MapPopupConfig")]
	public class PopupConfig
	{
		// The most popups one run shows; 0 shows them all.
		[JsonSerializable("MaxPopups")]
		public int MaxPopups { get; set; }
	}

	public class PopupFlow
	{
		internal readonly List<IEnumerator> popups = new List<IEnumerator>();
		// Set by a popup that opened a view which opens the level start view itself, so the run
		// does not open it as well.
		public bool levelStartViewOpensElsewhere;

		public void AddPopup(IEnumerator popup)
		{
			popups.Add(popup);
		}
	}

	public class PopupResult
	{
		public bool shouldShowLevelStartView;
		// A new session began while the popups ran.
		public bool flowBroken;
	}

	readonly List<IMapPopup> popupObjects = new List<IMapPopup>();
	bool newSessionDuringRun;

	public static MapPopupManager Instance { get; private set; }

	public MapPopupManager()
	{
		Instance = this;
	}

	public PopupResult popupResult { get; private set; }

	public void RegisterPopupObject(IMapPopup popup)
	{
		popupObjects.Add(popup);
	}

	/// <summary>
	/// unlockedLevelIndex is the level the player just unlocked, -1 when nothing was unlocked; the
	/// progress animation plays only for an unlock. The level start view may open afterwards when
	/// willShowLevelStartView, no new session broke in and no popup opened a view that opens it.
	/// </summary>
	public IEnumerator Run(IPopupManagerProvider provider, bool willShowLevelStartView, int unlockedLevelIndex)
	{
		newSessionDuringRun = false;
		if (unlockedLevelIndex >= 0)
		{
			yield return provider.AnimateProgress();
		}

		PopupFlow popupFlow = new PopupFlow();
		foreach (IMapPopup popupObject in popupObjects)
		{
			popupObject.TryShowPopup(unlockedLevelIndex, popupFlow);
		}

		int maxPopups = provider.PopupConfig.MaxPopups;
		for (int i = 0; i < popupFlow.popups.Count && (maxPopups <= 0 || i < maxPopups); i++)
		{
			yield return popupFlow.popups[i];
		}

		popupResult = new PopupResult();
		popupResult.flowBroken = newSessionDuringRun;
		popupResult.shouldShowLevelStartView = willShowLevelStartView && !newSessionDuringRun && !popupFlow.levelStartViewOpensElsewhere;
	}

	/// <summary>
	/// Takes a new session that the map could not start its popups for. A run going on is marked
	/// broken, so it does not open the level start view on a player who has been away.
	/// </summary>
	public void ConsumeNewSession()
	{
		newSessionDuringRun = true;
	}
}

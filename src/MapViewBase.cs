using UnityEngine;

/// <summary>
/// A view of a map: level dots on a scroll panel, with the player's avatar on them. It is opened
/// with a MapViewInitData telling what the player has just done, or with none.
/// </summary>
[RequireComponent(typeof(MapAvatarController))]
public abstract class MapViewBase : UIView
{
	public class MapViewInitData
	{
		public bool didProgress;
		public LevelProxy levelToShowAtStartup;
		public LevelProxy levelToFocus;
		public string lastLevelPlayedType;
	}

	public MapStreamer mapStreamer;

	// From the MapViewInitData: whether the last level unlocked a new one, the level whose start
	// view opens once the map is up, the level to look at, and the kind of level played.
	protected bool didProgress;
	protected LevelProxy levelToShowAtStartup;
	protected LevelProxy levelToFocus;
	protected string lastLevelPlayedType;

	public MapAvatarController mapAvatarController
	{
		get { return GetComponent<MapAvatarController>(); }
	}

	public UIScrollablePanel ScrollPanel
	{
		get { return mapStreamer.GetComponent<UIScrollablePanel>(); }
	}

	protected abstract MapStreamer.IDataProvider GetMapStreamerDataProvider { get; }

	protected abstract MapAvatarController.IDataRetriever GetMapAvatarDataRetriever();

	protected abstract void HandleScrollPanelClicked(MapDotBase mapDot);

	protected override void ViewLoad(object[] parameters)
	{
		MapViewInitData initData = parameters.Length > 0 ? parameters[0] as MapViewInitData : null;
		if (initData != null)
		{
			didProgress = initData.didProgress;
			levelToShowAtStartup = initData.levelToShowAtStartup;
			levelToFocus = initData.levelToFocus;
			lastLevelPlayedType = initData.lastLevelPlayedType;
		}
		mapStreamer.MapDotClicked += HandleScrollPanelClicked;
	}

	protected override void ViewWillAppear()
	{
		mapStreamer.Initialize(GetMapStreamerDataProvider);
		mapAvatarController.Initialize(GetMapAvatarDataRetriever());
	}

	/// <summary>
	/// Shows the levels and avatars as they are now.
	/// </summary>
	public virtual void UpdateAll()
	{
		mapStreamer.ForceRespawn();
		UpdateAllAvatars();
	}

	protected void UpdateAllAvatars()
	{
		mapAvatarController.UpdateAllAvatars();
	}
}

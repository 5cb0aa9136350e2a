using System;
using UnityEngine;

/// <summary>
/// The main map's answers for its avatars: dot positions from the map streamer, the farthest
/// unlocked level from the caller.
/// </summary>
public class MapAvatarControllerDataRetriever : MapAvatarController.IDataRetriever
{
	readonly MapStreamer mapStreamer;
	readonly Func<int> farthestUnlockedLevel;

	public MapAvatarControllerDataRetriever(MapStreamer mapStreamer, Func<int> farthestUnlockedLevel)
	{
		this.mapStreamer = mapStreamer;
		this.farthestUnlockedLevel = farthestUnlockedLevel;
	}

	public Vector3 GetDotPosition(int dotIndex)
	{
		Vector3 position;
		mapStreamer.TryGetDotPosition(dotIndex, out position);
		return position;
	}

	public int GetFarthestUnlockedLevel
	{
		get { return farthestUnlockedLevel(); }
	}

	public AnimationCurve GetMovementCurve
	{
		get { return SingletonAsset<MapVisualSettings>.Instance.avatarMoveCurve; }
	}

	public Transform GetAvatarRoot
	{
		get { return mapStreamer.GetComponent<UIScrollablePanel>().ScrollRoot; }
	}
}

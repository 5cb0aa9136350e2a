using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An ordered collection of levels (the main map, daily quests...). Level assets are loaded from
/// Resources on first use; the subclass keeps the player's progress on them.
/// </summary>
public abstract class LevelDatabase : ScriptableObject, ILevelCollection {
	// Resources paths of the level assets, in play order.
	[SerializeField] List<string> levels;
	readonly Dictionary<int, LevelAssetBase> loadedLevels = new Dictionary<int, LevelAssetBase>();

	public int NumberOfAvailableLevels {
		get { return levels.Count; }
	}

	/// <summary>
	/// LevelProxy.Invalid for an index outside the collection.
	/// </summary>
	public LevelProxy GetLevel(int index) {
		return index >= 0 && index < levels.Count ? new LevelProxy(this, index) : LevelProxy.Invalid;
	}

	/// <summary>
	/// The number the player sees: levels count from 1.
	/// </summary>
	public int GetHumanNumber(int index) {
		return index + 1;
	}

	public LevelAssetBase GetLevelAsset(int index) {
		LevelAssetBase asset;
		if (!loadedLevels.TryGetValue(index, out asset)) {
			asset = Resources.Load<Level>(levels[index]);
			loadedLevels[index] = asset;
		}
		return asset;
	}

	public void UnloadLevelAsset(int index) {
		LevelAssetBase asset;
		if (loadedLevels.TryGetValue(index, out asset)) {
			loadedLevels.Remove(index);
			Resources.UnloadAsset(asset);
		}
	}

	public virtual LevelMetaData GetLevelMetaData(int index) {
		return new NormalLevelMetaData((Level)GetLevelAsset(index));
	}

	// Best points so far, 0 when never completed.
	public abstract int GetPoints(int index);
	public abstract bool IsCompleted(int index);
	public abstract bool IsUnlocked(int index);
	// Records a completed play; with overwrite false a lower score keeps the best one.
	public abstract void SaveAccomplishment(int index, int points, bool overwrite);
}

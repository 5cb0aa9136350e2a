using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The levels of the main map. They open one after another: the farthest unlocked level is the
/// one after the farthest completed. Progress is kept in the user settings.
/// </summary>
public class MainLevelDatabase : LevelDatabase, MapStreamer.IDataProvider {

	[SettingsProvider("ld")]
	public class PersistableState {
		public PersistableState() {
			_farthestCompletedLevelId = -1;
			_points = new List<int>();
		}

		// The index of the farthest completed level, -1 before the first.
		[JsonSerializable("fc")]
		public int _farthestCompletedLevelId;

		// Best points by level index.
		[JsonSerializable("p", typeof(int))]
		public List<int> _points;

		/// <summary>
		/// Progress made on either device is kept: the farther level and, per level, the better points.
		/// </summary>
		public void MergeFromOther(PersistableState newState, PersistableState lastCloudState) {
			_farthestCompletedLevelId = Mathf.Max(_farthestCompletedLevelId, newState._farthestCompletedLevelId);
			for (int i = 0; i < newState._points.Count; i++) {
				if (i == _points.Count) {
					_points.Add(0);
				}
				_points[i] = Mathf.Max(_points[i], newState._points[i]);
			}
		}
	}

	static PersistableState State {
		get { return UserSettingsManager.Get<PersistableState>(); }
	}

	// The bundle these levels came in; null for the levels shipped with the game.
	public AssetBundleManagerBase.AssetBundleInfo AssetBundleInfo { get; private set; }

	/// <summary>
	/// The farthest unlocked level's number, and how far the player is into the levels of the
	/// latest update (0 while the levels are the shipped ones).
	/// </summary>
	public void GetUserProgressValues(out int levelIndex, out int currentInUpdateLevel) {
		levelIndex = GetFarthestUnlockedLevelHumanNumber();
		currentInUpdateLevel = 0;
	}

	public int GetFarthestUnlockedLevelIndex() {
		return Mathf.Min(State._farthestCompletedLevelId + 1, NumberOfAvailableLevels - 1);
	}

	public int GetFarthestUnlockedLevelHumanNumber() {
		return GetHumanNumber(GetFarthestUnlockedLevelIndex());
	}

	public LevelProxy GetFarthestUnlockedLevelProxy() {
		return GetLevel(GetFarthestUnlockedLevelIndex());
	}

	/// <summary>
	/// LevelProxy.Invalid before the first level is completed.
	/// </summary>
	public LevelProxy GetFarthestCompletedLevelProxy() {
		return GetLevel(State._farthestCompletedLevelId);
	}

	public override LevelMetaData GetLevelMetaData(int index) {
		return GetLevelAsset(index) is Gate ? new GateMetaData() : base.GetLevelMetaData(index);
	}

	public override int GetPoints(int index) {
		return index < State._points.Count ? State._points[index] : 0;
	}

	public override bool IsCompleted(int index) {
		return index <= State._farthestCompletedLevelId;
	}

	public override bool IsUnlocked(int index) {
		return index <= GetFarthestUnlockedLevelIndex();
	}

	public override void SaveAccomplishment(int index, int points, bool overwrite) {
		PersistableState state = State;
		while (state._points.Count <= index) {
			state._points.Add(0);
		}
		if (overwrite || points > state._points[index]) {
			state._points[index] = points;
		}
		state._farthestCompletedLevelId = Mathf.Max(state._farthestCompletedLevelId, index);
		Save();
	}

	// The map shows a dot for every level.
	int MapStreamer.IDataProvider.MaxAvailableLevel {
		get { return NumberOfAvailableLevels; }
	}

	public void Save() {
		UserSettingsManager.Instance.SaveLocalSettings();
	}
}

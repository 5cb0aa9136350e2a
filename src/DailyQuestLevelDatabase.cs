using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The levels of the daily quests, one a day in turn. Every quest level is open; the best points
/// on each are kept in the user settings.
/// </summary>
public class DailyQuestLevelDatabase : LevelDatabase {

	[SettingsProvider("dql")]
	public class PersistableState {
		// Best points by level index.
		[JsonSerializable("p", typeof(int))]
		public List<int> _points = new List<int>();
	}

	static PersistableState State {
		get { return UserSettingsManager.Get<PersistableState>(); }
	}

	public override int GetPoints(int index) {
		return index < State._points.Count ? State._points[index] : 0;
	}

	public override bool IsCompleted(int index) {
		return GetPoints(index) > 0;
	}

	public override bool IsUnlocked(int index) {
		return true;
	}

	public override void SaveAccomplishment(int index, int points, bool overwrite) {
		while (State._points.Count <= index) {
			State._points.Add(0);
		}
		if (overwrite || points > State._points[index]) {
			State._points[index] = points;
		}
		UserSettingsManager.Instance.SaveLocalSettings();
	}
}

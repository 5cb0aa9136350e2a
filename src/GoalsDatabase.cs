using System;
using System.Collections.Generic;

/// <summary>
/// The map dot sprite for each goal type, with a separate one for hard levels.
/// </summary>
public class GoalsDatabase : SingletonAsset<GoalsDatabase> {
	public List<Entry> goals;

	[Serializable]
	public class Entry {
		public GoalType goalType;
		public string spriteName;
		public string hardSpriteName;
	}

	public string GetSpriteNameForGoalType(GoalType goalType, LevelDifficulty difficulty) {
		Entry entry = goals.Find(e => e.goalType == goalType);
		return difficulty == LevelDifficulty.Hard ? entry.hardSpriteName : entry.spriteName;
	}
}

using System;
using System.Collections.Generic;

/// <summary>
/// Animation speeds that change as the player gets further into the game: each entry applies from
/// its level index on.
/// </summary>
public class ExperienceSettings : SingletonAsset<ExperienceSettings> {
	// Ascending by fromLevelIndex; the first applies to everything before the second.
	public List<Entry> entries;

	[Serializable]
	public class Entry {
		public int fromLevelIndex;
		// Multiply the durations of merge and board build-up animations.
		public float mergeSpeedScale = 1f;
		public float boardEstablishSpeedScale = 1f;
	}

	/// <summary>
	/// Main levels go by their own index; levels of other collections by the player's farthest
	/// unlocked main level.
	/// </summary>
	public Entry GetAppropriateForLevel(LevelProxy level) {
		int levelIndex = level.LevelCollection is MainLevelDatabase
			? level.Index
			: SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelIndex();
		Entry appropriate = entries[0];
		foreach (Entry entry in entries) {
			if (entry.fromLevelIndex <= levelIndex) {
				appropriate = entry;
			}
		}
		return appropriate;
	}
}

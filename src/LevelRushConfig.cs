using System.Collections.Generic;
using PuzzleGame;
using Synetro;

/// <summary>
/// Level rush: who may play it, for how long, and the rewards on the levels after the start.
/// </summary>
[ConfigProvider("LevelRushConfig")]
public class LevelRushConfig {

	public class Reward {
		// Counted from the level the rush started at.
		[JsonSerializable("LevelIndex")]
		public int LevelIndex { get; set; }

		[JsonSerializable("Package")]
		public ItemPackage Package { get; set; }
	}

	[JsonSerializable("FeatureEnabled")]
	public bool FeatureEnabled { get; set; }

	// A human level number.
	[JsonSerializable("LevelRequired")]
	public int LevelRequired { get; set; }

	[JsonSerializable("LevelRushRewards", typeof(Reward))]
	public List<Reward> LevelRushRewards { get; set; }

	// How long a locally started rush lasts, in seconds.
	[JsonSerializable("MaxPlayTimeDuration")]
	public int MaxPlayTimeDuration { get; set; }

	[JsonSerializable("UseTriggerLevels")]
	public bool UseTriggerLevels { get; set; }

	// Human level numbers whose unlocking starts a local rush.
	[JsonSerializable("TriggerLevels", typeof(int))]
	public List<int> TriggerLevels { get; set; }
}

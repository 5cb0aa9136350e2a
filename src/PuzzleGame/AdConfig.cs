/*
 * Holds ad tuning values bound from configuration under the key AdConfig. AdManager compares the
 * seconds values with elapsed time since install or since the last interstitial. It compares the
 * level values with the farthest unlocked level index using >=.
 */
namespace PuzzleGame {
	using Synetro;

	[ConfigProvider("AdConfig")]
	public class AdConfig {
		[JsonSerializable("MinSecondsBeforeFirstAd")]
		public int MinSecondsBeforeFirstAd { get; set; }

		[JsonSerializable("MinSecondsBetweenInterstitials")]
		public int MinSecondsBetweenInterstitials { get; set; }

		[JsonSerializable("LevelRequiredForStartSession")]
		public int LevelRequiredForStartSession { get; set; }

		[JsonSerializable("LevelRequiredForSceneTransitions")]
		public int LevelRequiredForSceneTransitions { get; set; }

		[JsonSerializable("WatchVideoGetLifeRegenerationSeconds")]
		public int WatchVideoGetLifeRegenerationSeconds { get; set; }

		[JsonSerializable("LevelRequiredForFreeBoosterVideo")]
		public int LevelRequiredForFreeBoosterVideo { get; set; }

		[JsonSerializable("CoinsForWatchingAd")]
		public int CoinsForWatchingAd { get; set; }
	}
}

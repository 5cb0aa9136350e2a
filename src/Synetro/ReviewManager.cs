using System;
using System.Collections;
using PuzzleGame;
using UnityEngine;

namespace Synetro {

	/// <summary>
	/// Asks the player for a store review after progress: once the configured level is reached, and
	/// then again after the configured number of further runs with progress, until the player has
	/// chosen to rate the game, which opens its store page.
	/// </summary>
	public class ReviewManager {

		[ConfigProvider("ReviewConfig")]
		public class ReviewConfig {
			// The farthest unlocked level index from which the prompt shows.
			[JsonSerializable("LevelRequiredForReview")]
			public int LevelRequiredForReview { get; set; }

			[JsonSerializable("RunsBetweenPrompts")]
			public int RunsBetweenPrompts { get; set; }
		}

		const string PF_RATED = "ReviewManagerRated";
		const string PF_RUNS = "ReviewManagerRunsSincePrompt";

		/// <summary>
		/// One run with progress; shown gets whether the prompt was shown.
		/// </summary>
		public IEnumerator MarkRun(Action<bool> shown) {
			ReviewConfig config = ConfigurationManager.Get<ReviewConfig>();
			int runs = SynetroPlayerPrefs.GetInt(PF_RUNS, config.RunsBetweenPrompts) + 1;
			SynetroPlayerPrefs.SetInt(PF_RUNS, runs);
			if (SynetroPlayerPrefs.GetBool(PF_RATED, false) || PlayerState.FarthestUnlockedLevelIndex < config.LevelRequiredForReview || runs <= config.RunsBetweenPrompts) {
				shown(false);
				yield break;
			}
			SynetroPlayerPrefs.SetInt(PF_RUNS, 0);
			shown(true);
			var vs = UIViewManager.Instance.ShowView<ReviewView>();
			yield return vs.WaitForClose();
			if ((bool)vs.ClosingResult) {
				SynetroPlayerPrefs.SetBool(PF_RATED, true);
				Application.OpenURL(Constants.STORE_URL);
			}
		}
	}
}

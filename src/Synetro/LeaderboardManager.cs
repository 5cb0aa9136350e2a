using System;
using System.Collections.Generic;

namespace Synetro {

	/// <summary>
	/// The per-level leaderboards (the level index is the leaderboard id). Keeps the player's
	/// standing on each leaderboard as the server last answered it.
	/// </summary>
	public class LeaderboardManager {

		public static LeaderboardManager Instance { get; private set; }

		readonly Dictionary<int, LeaderboardServer.Standing> cachedStandings = new Dictionary<int, LeaderboardServer.Standing>();

		public event Action CachedCloudScoresChanged;

		public LeaderboardManager() {
			Instance = this;
		}

		public void SubmitScore(int score, int leaderboardId) {
			cachedStandings[leaderboardId] = LeaderboardServer.SubmitScore(leaderboardId, score);
			if (CachedCloudScoresChanged != null) {
				CachedCloudScoresChanged();
			}
		}

		// 0 for a leaderboard not heard from yet.
		public int GetNumberOfScores(int leaderboardId) {
			LeaderboardServer.Standing standing;
			return cachedStandings.TryGetValue(leaderboardId, out standing) ? standing.NumberOfScores : 0;
		}

		// 1 is first; 0 for a leaderboard not heard from yet.
		public int GetPlacement(int leaderboardId) {
			LeaderboardServer.Standing standing;
			return cachedStandings.TryGetValue(leaderboardId, out standing) ? standing.Placement : 0;
		}
	}
}

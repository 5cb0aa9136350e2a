using UnityEngine;

/// <summary>
/// The player's best score on a level and the place it holds among the friends' scores on the
/// level's leaderboard.
/// </summary>
public class HighscorePanel : MonoBehaviour
{
	[SerializeField] private UILabel bestScoreLabel;
	[SerializeField] private UILabel placementLabel;

	public void Initialize(LevelProxy level)
	{
		bestScoreLabel.text = L.FormatNumber(level.Points);

		// The place means something only against other scores.
		int numberOfScores = LeaderboardManager.Instance.GetNumberOfScores(level.Index);
		placementLabel.gameObject.SetActive(numberOfScores >= 2);
		placementLabel.text = string.Format(L.Get("#{0} of {1}"), LeaderboardManager.Instance.GetPlacement(level.Index), numberOfScores);
	}
}

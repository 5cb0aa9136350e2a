using UnityEngine;

/// <summary>
/// The bee on the score bar. It idles, and cheers each time the session's points earn another star.
/// </summary>
public class ScoreBarBee : MonoBehaviour
{
	[SerializeField] private SkeletonAnimation spine;

	private LevelSession levelSession;
	private int stars;

	public void Initialize(LevelSession session)
	{
		levelSession = session;
		stars = session.StarsAchieved;
		session.PointsAdded += HandlePointsAdded;
		spine.PlayAnimation(0, "idle", true);
	}

	public void Uninitialize()
	{
		levelSession.PointsAdded -= HandlePointsAdded;
	}

	private void HandlePointsAdded(int points)
	{
		if (levelSession.StarsAchieved <= stars)
		{
			return;
		}
		stars = levelSession.StarsAchieved;
		spine.PlayAnimation(0, "cheer");
		spine.state.AddAnimation(0, "idle", true, 0f);
	}
}

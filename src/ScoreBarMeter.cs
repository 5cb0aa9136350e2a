using System.Collections;
using UnityEngine;

/// <summary>
/// The star meter beside the points: fills toward the third star's score and lights each star
/// the points have reached.
/// </summary>
public class ScoreBarMeter : MonoBehaviour
{
	[SerializeField] private Transform fill;
	[SerializeField] private GameObject[] stars;

	private LevelProxy level;
	private readonly FiberRunner starAnimations = new FiberRunner(FiberBucket.Manual);

	public void Initialize(LevelProxy level, int points)
	{
		this.level = level;
		UpdatePoints(points, false);
	}

	// With animate, a star that lights up now pops in.
	public void UpdatePoints(int points, bool animate)
	{
		fill.localScale = new Vector3(Mathf.Clamp01((float)points / level.StarThresholds[2]), 1f, 1f);
		for (int i = 0; i < stars.Length; i++)
		{
			bool reached = points >= level.StarThresholds[i];
			if (animate && reached && !stars[i].activeSelf)
			{
				starAnimations.Run(Pop(stars[i].transform), false);
			}
			stars[i].SetActive(reached);
		}
	}

	private void Update()
	{
		starAnimations.Step();
	}

	private IEnumerator Pop(Transform star)
	{
		yield return FiberAnimation.Animate(0.3f, t => star.localScale = Vector3.one * (1f + 0.5f * Mathf.Sin(t * Mathf.PI)));
	}
}

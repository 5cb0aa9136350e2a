using UnityEngine;

/// <summary>
/// Stars circling on a flat ellipse above a stunned piece, evenly spaced.
/// </summary>
public class DizzyStars : MonoBehaviour
{
	public Transform[] stars;
	public Vector2 radius = new Vector2(40f, 10f);
	// Radians a second.
	public float speed = 4f;

	float angle;

	/// <summary>
	/// Starts the circle at a random turn, so stunned pieces don't circle in step.
	/// </summary>
	public void Initialize()
	{
		angle = Random.value * 2f * Mathf.PI;
		PlaceStars();
	}

	void Update()
	{
		angle += speed * Time.deltaTime;
		PlaceStars();
	}

	void PlaceStars()
	{
		for (int i = 0; i < stars.Length; i++)
		{
			float a = angle + i * 2f * Mathf.PI / stars.Length;
			stars[i].localPosition = new Vector3(Mathf.Cos(a) * radius.x, Mathf.Sin(a) * radius.y, 0f);
		}
	}
}

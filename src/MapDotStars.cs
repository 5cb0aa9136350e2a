using UnityEngine;

public class MapDotStars : MonoBehaviour
{
	public GameObject[] stars;

	/// <summary>
	/// The small stars above the dot on the level.
	/// </summary>
	public void SetStars(int numStars)
	{
		// While disabled, the stars keep their current state.
		if (Disabled)
		{
			return;
		}
		
		// Shows the first numStars stars: a count past the array length shows all of them, and
		// zero or less shows none.
		for (int i = 0; i < stars.Length; ++i)
		{
			stars[i].SetActive(i < numStars);
		}
	}

	public bool Disabled { get; set; }
}

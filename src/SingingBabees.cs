using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The larva band of the result screen: as many larvae as asked for, singing one song together.
/// </summary>
public class SingingBabees : MonoBehaviour
{
	[SerializeField] private SingingBabee[] larvas;

	// The song whose parts the larvae sing.
	private MultiTrack song;

	public void SetNumBabees(int count)
	{
		for (int i = 0; i < larvas.Length; i++)
		{
			larvas[i].gameObject.SetActive(i < count);
		}
	}

	// The larvae keep belonging to the band when the result screen moves them elsewhere.
	public IEnumerable<Transform> IterateActiveLarvas()
	{
		foreach (SingingBabee larva in larvas)
		{
			if (larva.gameObject.activeSelf)
			{
				yield return larva.transform;
			}
		}
	}

	public void SetMultiTrack(MultiTrack track)
	{
		song = track;
	}

	public void StartSinging()
	{
		foreach (Transform larva in IterateActiveLarvas())
		{
			larva.GetComponent<SingingBabee>().StartSinging();
		}
	}
}

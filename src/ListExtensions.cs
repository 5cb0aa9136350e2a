using System.Collections.Generic;

/// <summary>
/// List helpers. Randomness comes from UnityEngine.Random, so a seeded run repeats.
/// </summary>
public static class ListExtensions {

	public static void Shuffle<T>(this IList<T> list) {
		for (int i = list.Count - 1; i > 0; i--) {
			Swap(list, i, UnityEngine.Random.Range(0, i + 1));
		}
	}

	/// <summary>
	/// Shuffles so that no item stays at its index (Sattolo's algorithm: one cycle through all
	/// items). A single item cannot move and stays.
	/// </summary>
	public static void ShuffleNoSameIndices<T>(this IList<T> list) {
		for (int i = list.Count - 1; i > 0; i--) {
			Swap(list, i, UnityEngine.Random.Range(0, i));
		}
	}

	public static T GetRandom<T>(this IList<T> list) {
		return list[UnityEngine.Random.Range(0, list.Count)];
	}

	static void Swap<T>(IList<T> list, int a, int b) {
		T item = list[a];
		list[a] = list[b];
		list[b] = item;
	}
}

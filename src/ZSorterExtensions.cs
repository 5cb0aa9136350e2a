using UnityEngine;

public static class ZSorterExtensions {

	/// <summary>
	/// The object's ZSorter, added if it has none.
	/// </summary>
	public static ZSorter ZSorter(this Component component) {
		ZSorter sorter = component.GetComponent<ZSorter>();
		if (sorter == null) {
			sorter = component.gameObject.AddComponent<ZSorter>();
		}
		return sorter;
	}
}

using UnityEngine;

namespace Synetro {

	/// <summary>
	/// What an inventory item is: its id, title and icon.
	/// </summary>
	public class InventoryItemMetaData : ScriptableObject {
		[SerializeField] InventoryItem id;
		[SerializeField] string title;
		[SerializeField] string iconSpriteName;

		public InventoryItem Id { get { return id; } }
		public string Title { get { return title; } }
		public string IconSpriteName { get { return iconSpriteName; } }
	}
}

using System;
using UnityEngine;

/// <summary>
/// The id of an inventory item, such as "Coin", "Life" or "BoosterBomb".
/// </summary>
[Serializable]
public struct InventoryItem {
	public static readonly InventoryItem Coin = "Coin";
	public static readonly InventoryItem Life = "Life";
	public static readonly InventoryItem TicketBronze = "TicketBronze";

	[SerializeField] string id;

	public static implicit operator InventoryItem(string id) {
		return new InventoryItem { id = id };
	}

	public static implicit operator string(InventoryItem item) {
		return item.id;
	}
}

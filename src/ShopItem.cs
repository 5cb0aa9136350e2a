using System.Collections.Generic;
using PuzzleGame;
using Synetro;

/// <summary>
/// Something the shop sells for coins: the items it gives for its price.
/// </summary>
public class ShopItem {
	[JsonSerializable("Type")]
	public string Type { get; set; }

	[JsonSerializable("CurrencyPrice")]
	public int CurrencyPrice { get; set; }

	[JsonSerializable("Items", typeof(ItemAmount))]
	public List<ItemAmount> Items { get; set; }
}

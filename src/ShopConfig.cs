using System.Collections.Generic;
using Synetro;

/// <summary>
/// The shop's items and their prices.
/// </summary>
[ConfigProvider("ShopConfig")]
public class ShopConfig {
	[JsonSerializable("ShopItems", typeof(ShopItem))]
	public List<ShopItem> ShopItems { get; set; }

	// Coins sold for money, smallest first; a pack's Type is the store's product id.
	[JsonSerializable("CoinPacks", typeof(ShopItem))]
	public List<ShopItem> CoinPacks { get; set; }
}

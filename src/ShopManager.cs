using System;
using System.Collections;
using Synetro;

/// <summary>
/// Sells shop items for coins. The game's side (the shop view, the coin animation, analytics) is
/// an IShopManagerInterface.
/// </summary>
public class ShopManager {

	public interface IShopManagerInterface {
		void LogCoinsSpentToAnalytics(ShopItem shopItem, object context);
		IEnumerator TrySpendingCoins(bool canAfford, ShopItem shopItem, object context);
	}

	public static ShopManager Instance { get; private set; }

	public event Action<ShopItem> ShopItemBought;

	readonly IShopManagerInterface shopInterface;

	public ShopManager(IShopManagerInterface shopInterface) {
		Instance = this;
		this.shopInterface = shopInterface;
	}

	/// <summary>
	/// Null when no shop item has that type.
	/// </summary>
	public ShopItem GetShopItem(string type) {
		return ConfigurationManager.Get<ShopConfig>().ShopItems.Find(item => item.Type == type);
	}

	/// <summary>
	/// Without enough coins, the game's side opens the shop and the purchase is cancelled. Otherwise
	/// the price is taken, the game's side shows it and the items are given. The context says where
	/// the purchase was made (a GameObject or Component for the coin animation).
	/// </summary>
	public IEnumerator BuyShopItem(ShopItem shopItem, object context, Action<ShopItemResult> completed) {
		bool canAfford = InventoryManager.Instance.GetAmount(InventoryItem.Coin) >= shopItem.CurrencyPrice;
		if (canAfford) {
			InventoryManager.Instance.Consume(InventoryItem.Coin, shopItem.CurrencyPrice, shopItem.Type);
		}
		yield return shopInterface.TrySpendingCoins(canAfford, shopItem, context);
		if (!canAfford) {
			completed(ShopItemResult.Cancelled);
			yield break;
		}
		foreach (var item in shopItem.Items) {
			InventoryManager.Instance.Add(item.ItemId, item.Amount, shopItem.Type);
		}
		shopInterface.LogCoinsSpentToAnalytics(shopItem, context);
		if (ShopItemBought != null) {
			ShopItemBought(shopItem);
		}
		completed(ShopItemResult.Bought);
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Offers one shop item for its price. Closes with ShopItemResult.Bought once it is paid for, or
/// Cancelled when the player closes it. Without enough coins the shop opens and the offer stays.
/// </summary>
public class BuyShopItemView : UIView
{
	[SerializeField] private UISprite icon;
	[SerializeField] private UILabel amountLabel;
	[SerializeField] private UILabel priceLabel;

	private ShopItem shopItem;
	private bool buying;

	protected override void ViewLoad(object[] parameters)
	{
		shopItem = (ShopItem)parameters[0];
		ItemAmount item = shopItem.Items[0];
		icon.SpriteName = Synetro.InventoryManager.Instance.GetMetaData<InventoryItemMetaData>(item.ItemId).IconSpriteName;
		amountLabel.text = "x" + item.Amount;
		priceLabel.text = shopItem.CurrencyPrice.ToString();
	}

	protected override void ViewWillAppear()
	{
		ObtainOverlay<CurrencyOverlay>();
	}

	protected override void ViewDidDisappear()
	{
		ReleaseOverlay<CurrencyOverlay>();
	}

	private void BuyClicked(UIEvent e)
	{
		if (!buying)
		{
			FiberCtrl.Pool.Run(Buy(e.sender), false);
		}
	}

	private void CloseClicked(UIEvent e)
	{
		if (!buying)
		{
			Close(ShopItemResult.Cancelled);
		}
	}

	private IEnumerator Buy(GameObject sender)
	{
		buying = true;
		ShopItemResult result = ShopItemResult.Cancelled;
		yield return ShopManager.Instance.BuyShopItem(shopItem, sender, r => result = r);
		buying = false;
		if (result == ShopItemResult.Bought)
		{
			Close(result);
		}
	}
}

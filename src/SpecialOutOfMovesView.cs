using System.Collections;
using UnityEngine;

/// <summary>
/// The special continue, for a player who keeps failing a level: more moves and a booster for
/// coins. Closes with the booster once paid for, or OutOfMovesView.ClosingResult.Close when the
/// player gives up.
/// </summary>
public class SpecialOutOfMovesView : UIView
{
	[SerializeField] private UISprite boosterIcon;
	[SerializeField] private UILabel priceLabel;

	private InventoryItem offeredBooster;
	private ShopItem continueItem;
	private bool buying;

	protected override void ViewLoad(object[] parameters)
	{
		offeredBooster = (InventoryItem)parameters[1];
		boosterIcon.SpriteName = Synetro.InventoryManager.Instance.GetMetaData<BoosterMetaData>(offeredBooster).IconSpriteName;
		continueItem = ShopManager.Instance.GetShopItem("ShopItemContinueSpecial");
		priceLabel.text = continueItem.CurrencyPrice.ToString();
	}

	private void IncreaseMovesClicked(UIEvent e)
	{
		if (!buying)
		{
			FiberCtrl.Pool.Run(Buy(e.sender), false);
		}
	}

	private void GiveUpClicked(UIEvent e)
	{
		if (!buying)
		{
			Close(OutOfMovesView.ClosingResult.Close);
		}
	}

	private IEnumerator Buy(GameObject sender)
	{
		buying = true;
		ShopItemResult result = ShopItemResult.Cancelled;
		yield return ShopManager.Instance.BuyShopItem(continueItem, sender, r => result = r);
		buying = false;
		if (result == ShopItemResult.Bought)
		{
			Close(offeredBooster);
		}
	}
}

using UnityEngine;

/// <summary>
/// The special continue, for a player who keeps failing a level: more moves and a booster for
/// coins. Closes with the booster once paid for, or OutOfMovesView.ClosingResult.Close when the
/// player gives up.
/// </summary>
public class SpecialOutOfMovesView : OutOfMovesView
{
	[SerializeField] private UISprite boosterIcon;

	private InventoryItem offeredBooster;

	protected override object BoughtResult
	{
		get { return offeredBooster; }
	}

	protected override void ViewLoad(object[] parameters)
	{
		offeredBooster = (InventoryItem)parameters[1];
		boosterIcon.SpriteName = Synetro.InventoryManager.Instance.GetMetaData<BoosterMetaData>(offeredBooster).IconSpriteName;
		continueItem = ShopManager.Instance.GetShopItem("ShopItemContinueSpecial");
		priceLabel.text = continueItem.CurrencyPrice.ToString();
	}
}

using UnityEngine;

/// <summary>
/// The coin shop, opened with the price the player could not pay. It offers the smallest coin pack
/// that pays it (or the largest), sold through the store; once paid the coins are counted in.
/// Closes with Close.
/// </summary>
public class ShopView : UIView
{
	public enum ClosingResult
	{
		Close,
	}

	[SerializeField] private UILabel neededLabel;
	[SerializeField] private UILabel packLabel;
	[SerializeField] private CoinPanel coinPanel;

	private ShopItem coinPack;
	private bool buying;

	protected override void ViewLoad(object[] parameters)
	{
		int needed = (int)parameters[0];
		neededLabel.text = needed.ToString();
		var packs = Synetro.ConfigurationManager.Get<ShopConfig>().CoinPacks;
		coinPack = packs.Find(p => p.Items[0].Amount >= needed) ?? packs[packs.Count - 1];
		packLabel.text = coinPack.Items[0].Amount.ToString();
		coinPanel.coins.text = Coins.ToString();
	}

	private int Coins
	{
		get { return Synetro.InventoryManager.Instance.GetAmount(InventoryItem.Coin); }
	}

	private void BuyCoinsClicked(UIEvent e)
	{
		if (buying)
		{
			return;
		}
		buying = true;
		InAppPurchaseManager.Instance.Purchase(coinPack, paid =>
		{
			buying = false;
			if (paid)
			{
				coinPanel.AnimateCoins(Coins);
			}
		});
	}

	private void CloseClicked(UIEvent e)
	{
		Close(ClosingResult.Close);
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Offers more moves for coins when the moves, or a time bomb's turns, have run out. Closes with
/// IncreaseMovesPressed once they are paid for, or Close when the player gives up.
/// </summary>
public class OutOfMovesView : UIView
{
	public enum ClosingResult
	{
		Close,
		IncreaseMovesPressed,
	}

	[SerializeField] protected UILabel priceLabel;
	// Says a bomb went off, in place of the out-of-moves text.
	[SerializeField] private GameObject bombsTimedOut;

	protected ShopItem continueItem;
	private bool buying;

	// What the view closes with once the offer is paid for.
	protected virtual object BoughtResult
	{
		get { return ClosingResult.IncreaseMovesPressed; }
	}

	protected override void ViewLoad(object[] parameters)
	{
		LevelSession levelSession = (LevelSession)parameters[0];
		bool bombs = levelSession.State == LevelSession.SessionState.BombsTimedOut;
		bombsTimedOut.SetActive(bombs);
		continueItem = ShopManager.Instance.GetShopItem(bombs ? "ShopItemContinueAfterBombs" : "ShopItemContinue");
		priceLabel.text = continueItem.CurrencyPrice.ToString();
	}

	// The coins the player has show while the offer is open.
	protected override void ViewWillAppear()
	{
		ObtainOverlay<CurrencyOverlay>();
	}

	protected override void ViewDidDisappear()
	{
		ReleaseOverlay<CurrencyOverlay>();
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
			Close(ClosingResult.Close);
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
			Close(BoughtResult);
		}
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Shown when a level is tapped with no lives left: refill the lives for coins, or close it.
/// It says when the next life comes. Whoever opened it checks the lives again once it has closed.
/// </summary>
public class NoMoreLivesView : UIView
{
	[SerializeField] private UILabel priceLabel;
	[SerializeField] private UILabel nextLifeLabel;

	private ShopItem refillItem;
	private bool buying;

	protected override void ViewLoad(object[] parameters)
	{
		refillItem = ShopManager.Instance.GetShopItem("ShopItemRefillLives");
		priceLabel.text = refillItem.CurrencyPrice.ToString();
	}

	protected override void ViewWillAppear()
	{
		ObtainOverlay<CurrencyOverlay>();
	}

	protected override void ViewDidDisappear()
	{
		ReleaseOverlay<CurrencyOverlay>();
	}

	private void Update()
	{
		int seconds = Synetro.LivesManager.Instance.SecondsToNextLife;
		nextLifeLabel.text = string.Format(L.Get("Next life in {0}:{1:00}"), seconds / 60, seconds % 60);
	}

	private void RefillClicked(UIEvent e)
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
			Close(0);
		}
	}

	private IEnumerator Buy(GameObject sender)
	{
		buying = true;
		ShopItemResult result = ShopItemResult.Cancelled;
		yield return ShopManager.Instance.BuyShopItem(refillItem, sender, r => result = r);
		buying = false;
		if (result == ShopItemResult.Bought)
		{
			Close(0);
		}
	}
}

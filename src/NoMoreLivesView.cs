using System.Collections;
using UnityEngine;

/// <summary>
/// Shown when a level is tapped with no lives left: refill the lives for coins, or close it.
/// It says when the next life comes. Whoever opened it checks the lives again once it has closed.
/// The tournament map opens it with true: then it shows the tournament's lives, which only joining
/// gives, and sells none.
/// </summary>
public class NoMoreLivesView : UIView
{
	[SerializeField] private UILabel priceLabel;
	[SerializeField] private UILabel nextLifeLabel;

	private ShopItem refillItem;
	private bool buying;
	private bool tournament;

	protected override void ViewLoad(object[] parameters)
	{
		tournament = parameters.Length > 0 && (bool)parameters[0];
		if (tournament)
		{
			priceLabel.gameObject.SetActive(false);
			nextLifeLabel.text = string.Format(L.Get("Lives: {0}"), TournamentManager.Instance.Lives);
			return;
		}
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
		if (tournament)
		{
			return;
		}
		int seconds = Synetro.LivesManager.Instance.SecondsToNextLife;
		nextLifeLabel.text = string.Format(L.Get("Next life in {0}:{1:00}"), seconds / 60, seconds % 60);
	}

	private void RefillClicked(UIEvent e)
	{
		if (!buying && !tournament)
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

using UnityEngine;

/// <summary>
/// The bar with the player's coins, shown over the views that sell for coins.
/// </summary>
public class CurrencyOverlay : UIView
{
	public CoinButton coinButton;
	public CoinAnimator coinAnimator;
}

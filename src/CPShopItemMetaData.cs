/*
 * Shop item metadata whose buy-button text falls back to "Buy" when it is null or empty.
 */
using UnityEngine;

public class CPShopItemMetaData : ShopItemMetaData
{
	[SerializeField] string buyButtonText = "Buy";
	
	public string BuyButtonText { 
		get { 
			if (string.IsNullOrEmpty(buyButtonText))
				return "Buy";
			return 	 buyButtonText; 
		} 
	}
}

using System;
using Synetro;

/// <summary>
/// In-app purchases. The stored state says whether the player has ever paid.
/// </summary>
public class InAppPurchaseManager {

	public static InAppPurchaseManager Instance { get; private set; }

	public InAppPurchaseManager() {
		Instance = this;
	}

	/// <summary>
	/// Sells a coin pack through the store (the pack's Type is the store's product id); its items
	/// are given only when it is paid for.
	/// </summary>
	public void Purchase(ShopItem coinPack, Action<bool> completed) {
		Billing.Purchase(coinPack.Type, paid => {
			if (paid) {
				foreach (var item in coinPack.Items) {
					InventoryManager.Instance.Add(item.ItemId, item.Amount, coinPack.Type);
				}
				UserSettingsManager.Get<PersistableState>().IsPayingUser = true;
				UserSettingsManager.Instance.SaveLocalSettings();
			}
			completed(paid);
		});
	}

	[SettingsProvider("iap")]
	public class PersistableState {
		[JsonSerializable("pay")]
		public bool IsPayingUser { get; set; }
	}
}

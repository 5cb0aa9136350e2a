using Synetro;

/// <summary>
/// In-app purchases. The stored state says whether the player has ever paid.
/// </summary>
public class InAppPurchaseManager {

	[SettingsProvider("iap")]
	public class PersistableState {
		[JsonSerializable("pay")]
		public bool IsPayingUser { get; set; }
	}
}

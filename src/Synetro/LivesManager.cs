namespace Synetro {

	/// <summary>
	/// Spends the player's lives, which are kept in the inventory.
	/// </summary>
	public class LivesManager {

		public static LivesManager Instance { get; private set; }

		public LivesManager() {
			Instance = this;
		}

		public void UseLife() {
			InventoryManager.Instance.Consume(InventoryItem.Life, 1, "LifeUsed");
		}
	}
}

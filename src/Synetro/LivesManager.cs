using System;

namespace Synetro {

	/// <summary>
	/// Spends the player's lives, which are kept in the inventory, and gives them back one by one
	/// over time up to the maximum.
	/// </summary>
	public class LivesManager {

		public static LivesManager Instance { get; private set; }

		public LivesManager() {
			Instance = this;
		}

		public void UseLife() {
			Refill();
			InventoryManager.Instance.Consume(InventoryItem.Life, 1, "LifeUsed");
			Refill();
		}

		/// <summary>
		/// 0 while the lives are full.
		/// </summary>
		public int SecondsToNextLife {
			get {
				Refill();
				return State.NextLife == DateHelper.DefaultTime ? 0 : (int)Math.Ceiling((State.NextLife - DateTime.UtcNow).TotalSeconds);
			}
		}

		/// <summary>
		/// Gives the lives that have come back since the last look. Below the maximum the next life
		/// is due SecondsPerLife after the previous one (or after the first life spent).
		/// </summary>
		public void Refill() {
			LivesConfig config = ConfigurationManager.Get<LivesConfig>();
			InventoryManager inventory = InventoryManager.Instance;
			DateTime now = DateTime.UtcNow;
			DateTime next = State.NextLife;
			if (next == DateHelper.DefaultTime)
				next = now.AddSeconds(config.SecondsPerLife);
			while (inventory.GetAmount(InventoryItem.Life) < config.MaxLives && now >= next) {
				inventory.Add(InventoryItem.Life, 1, "LifeRefilled");
				next = next.AddSeconds(config.SecondsPerLife);
			}
			next = inventory.GetAmount(InventoryItem.Life) < config.MaxLives ? next : DateHelper.DefaultTime;
			if (next != State.NextLife) {
				State.NextLife = next;
				UserSettingsManager.Instance.SaveLocalSettings();
			}
		}

		static PersistableState State {
			get { return UserSettingsManager.Get<PersistableState>(); }
		}

		[SettingsProvider("lv")]
		public class PersistableState {
			public PersistableState() {
				NextLife = DateHelper.DefaultTime;
			}

			// When the next life comes; DefaultTime while the lives are full.
			[JsonSerializable("nl")]
			public DateTime NextLife { get; set; }
		}
	}
}

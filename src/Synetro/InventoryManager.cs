using System;
using System.Collections.Generic;
using System.Linq;
using PuzzleGame;

namespace Synetro {

	/// <summary>
	/// How many of each item (coins, lives, boosters...) the player has, kept in the user settings,
	/// and the items' metadata.
	/// </summary>
	public class InventoryManager {

		public static InventoryManager Instance { get; private set; }

		/// <summary>
		/// The item, the change of its amount and the tag of the change.
		/// </summary>
		public event Action<InventoryItem, int, string> InventoryChanged;

		readonly List<InventoryItemMetaData> metaData;

		public InventoryManager(IEnumerable<InventoryItemMetaData> metaData) {
			Instance = this;
			this.metaData = new List<InventoryItemMetaData>(metaData);
			// Amounts are missing until the inventory is first saved, so a new player gets the
			// start amounts.
			if (State.Amounts == null) {
				State.Amounts = new Dictionary<string, int>();
				foreach (ItemAmount item in ConfigurationManager.Get<InventoryConfig>().StartAmounts) {
					State.Amounts[item.ItemId] = item.Amount;
				}
			}
		}

		// With the lives that have come back over time.
		public int Lives {
			get {
				LivesManager.Instance.Refill();
				return GetAmount(InventoryItem.Life);
			}
		}

		public int GetAmount(InventoryItem item) {
			int amount;
			State.Amounts.TryGetValue((string)item, out amount);
			return amount;
		}

		public void Add(InventoryItem item, int amount, string tag) {
			SetAmount(item, GetAmount(item) + amount, tag);
		}

		public void Consume(InventoryItem item, int amount, string tag) {
			SetAmount(item, GetAmount(item) - amount, tag);
		}

		public void SetAmount(InventoryItem item, int amount, string tag) {
			int change = amount - GetAmount(item);
			State.Amounts[(string)item] = amount;
			UserSettingsManager.Instance.SaveLocalSettings();
			if (InventoryChanged != null) {
				InventoryChanged(item, change, tag);
			}
		}

		/// <summary>
		/// Null when the item has no metadata of that class.
		/// </summary>
		public T GetMetaData<T>(InventoryItem item) where T : InventoryItemMetaData {
			return metaData.Find(m => (string)m.Id == (string)item) as T;
		}

		public InventoryItemMetaData GetMetaData(InventoryItem item) {
			return GetMetaData<InventoryItemMetaData>(item);
		}

		public IEnumerable<T> GetAllMetaDataOf<T>() where T : InventoryItemMetaData {
			return metaData.OfType<T>();
		}

		static PersistableState State {
			get { return UserSettingsManager.Get<PersistableState>(); }
		}

		[SettingsProvider("inv")]
		public class PersistableState {
			[JsonSerializable("a")]
			public Dictionary<string, int> Amounts { get; set; }
		}
	}
}

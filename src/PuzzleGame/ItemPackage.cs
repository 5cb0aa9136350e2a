/*
 * Describes a bundle of inventory items as item id and amount pairs. Two bundles compare equal as
 * unordered multisets. Helpers look up one item's amount and sum duplicate ids into single
 * entries.
 */
namespace PuzzleGame {
	using System;
	using System.Collections.Generic;
	using Synetro;

	public class ItemPackage : IEquatable<ItemPackage> {

		public ItemPackage()
		{
			this.Items = new List<ItemAmount>();
		}

		[ConfigSchema.HeaderTemplate("{{ self.Type }} X {{ self.Amount }}")]
		[ConfigSchema.ArrayFormat(ConfigSchema.ArrayFormatAttribute.ArrayFormat.tabs)]
		[JsonSerializable("Items", typeof(ItemAmount))]
		public List<ItemAmount> Items { get; set; }

		/// <summary>
		/// Each entry must pair with a distinct equal entry in the other list, which is removed
		/// once matched so duplicates count. For example, [(a,1),(a,1)] against [(a,1),(a,2)] is
		/// false: the second (a,1) finds no partner.
		/// </summary>
		public bool Equals(ItemPackage other)
		{
			if (this.Items.Count != other.Items.Count) {
				return false;
			}
			// Copied so that RemoveAt leaves both packages intact.
			List<ItemAmount> smaller = new List<ItemAmount>(this.Items.Count <= other.Items.Count ? this.Items : other.Items);
			List<ItemAmount> bigger = this.Items.Count > other.Items.Count ? this.Items : other.Items;
			
			for (int i = 0; i < bigger.Count; i++) {
				bool found = false;
				for (int j = 0; j < smaller.Count; j++) {
					if (bigger[i].ItemId == smaller[j].ItemId && bigger[i].Amount == smaller[j].Amount) {
						found = true;
						smaller.RemoveAt(j);
						break;
					}
				}
				if (!found) {
					return false;
				}
			}
			return true;
		}

	}

	public  class ItemAmount {

		public ItemAmount() {
		}
		
		/// <summary>
		/// Maps the legacy ItemId JSON key onto ItemId and is hidden from the config schema.
		/// </summary>
		[ConfigSchema.IgnoreProperty]
		[Obsolete("No longer used, only used by old clients")]
		[JsonSerializable("ItemId")]
		private string _itemId { get { return this.ItemId; } set { this.ItemId = value; } }

		[JsonSerializable("Type")]
		[ConfigSchema.InventoryItems]
		public string ItemId { get; set; }

		[JsonSerializable("Amount")]
		public int Amount { get; set; }

	}

	public static class ItemPackageExtensions{
		
		/// <summary>
		/// Returns the amount of the first entry with a matching id, or 0 when none matches; later
		/// duplicates are ignored.
		/// </summary>
		public static int GetAmount(this List<ItemAmount> list, string itemId) {
			foreach (var item in list) {
				if (item.ItemId != itemId) {
					continue;
				}
				return item.Amount;
			}
			return 0;
		}

		/// <summary>
		/// Sums amounts per id into new ItemAmount objects. For example, [(a,2),(b,1),(a,3)] yields
		/// (a,5) and (b,1).
		/// </summary>
		public static List<ItemAmount> GetMergedItems(this List<ItemAmount> list)
		{
			var items = new Dictionary<string, int>();
			foreach (var itemAmount in list) {
				if (!items.ContainsKey(itemAmount.ItemId)) {
					items.Add(itemAmount.ItemId, 0);
				}
				items[itemAmount.ItemId] += itemAmount.Amount;
			}
			List<ItemAmount> mergedItems = new List<ItemAmount>();
			foreach (var item in items) {
				mergedItems.Add(new ItemAmount { ItemId = item.Key, Amount = item.Value });
			}
			return mergedItems;
		}


	}
}

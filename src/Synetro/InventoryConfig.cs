using System.Collections.Generic;
using PuzzleGame;

namespace Synetro {

	/// <summary>
	/// What a new player's inventory holds.
	/// </summary>
	[ConfigProvider("InventoryConfig")]
	public class InventoryConfig {
		[JsonSerializable("StartAmounts", typeof(ItemAmount))]
		public List<ItemAmount> StartAmounts { get; set; }
	}
}

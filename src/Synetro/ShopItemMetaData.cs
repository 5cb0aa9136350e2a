using UnityEngine;

namespace Synetro {

	/// <summary>
	/// What the shop shows for one of its items.
	/// </summary>
	public class ShopItemMetaData : ScriptableObject {
	}
}

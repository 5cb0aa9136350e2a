using Synetro;
using UnityEngine;

/// <summary>
/// What a booster is: when it unlocks, whether it is chosen before a level or used during one, and
/// the shop item that sells it.
/// </summary>
public class BoosterMetaData : InventoryItemMetaData
{
	[SerializeField] bool preGame;
	[SerializeField] int unlockAtLevelIndex;
	[SerializeField] string preGameShopItemIdentifier;

	public bool PreGame { get { return preGame; } }
	public int UnlockAtLevelIndex { get { return unlockAtLevelIndex; } }
	public string PreGameShopItemIdentifier { get { return preGameShopItemIdentifier; } }
}

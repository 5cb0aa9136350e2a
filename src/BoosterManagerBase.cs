using System.Linq;
using PuzzleGame;
using Synetro;

/// <summary>
/// Which boosters are unlocked and how many the player has, from the boosters' metadata and the
/// inventory. The one instance is T's.
/// </summary>
public abstract class BoosterManagerBase<T> where T : BoosterManagerBase<T>
{
	public static T Instance { get; private set; }

	protected BoosterManagerBase()
	{
		Instance = (T)this;
	}

	/// <summary>
	/// Unlocked at the farthest level the player has unlocked.
	/// </summary>
	public bool IsBoosterUnlocked(InventoryItem boosterId)
	{
		return IsBoosterUnlocked(boosterId, PlayerState.FarthestUnlockedLevelIndex);
	}

	public bool IsBoosterUnlocked(InventoryItem boosterId, int levelIndex)
	{
		return levelIndex >= GetMetaData(boosterId).UnlockAtLevelIndex;
	}

	/// <summary>
	/// True only on the level where the booster unlocks.
	/// </summary>
	public bool IsBoosterUnlockedAtLevelIndex(InventoryItem boosterId, int levelIndex)
	{
		return levelIndex == GetMetaData(boosterId).UnlockAtLevelIndex;
	}

	public int GetNumberOfBoosters(InventoryItem boosterId)
	{
		return InventoryManager.Instance.GetAmount(boosterId);
	}

	public bool IsInventoryItemABooster(InventoryItem item)
	{
		return GetMetaData(item) != null;
	}

	/// <summary>
	/// Null when no booster unlocks at that level.
	/// </summary>
	protected BoosterMetaData GetBoosterUnlockingAt(int levelIndex)
	{
		return InventoryManager.Instance.GetAllMetaDataOf<BoosterMetaData>().FirstOrDefault(b => b.UnlockAtLevelIndex == levelIndex);
	}

	protected void MarkBoosterToGetAttention(InventoryItem boosterId, bool needsAttention)
	{
		UserSettingsManager.Get<BoosterManagerPersistableState>().needAttention[(string)boosterId] = needsAttention ? 1 : 0;
		UserSettingsManager.Instance.SaveLocalSettings();
	}

	static BoosterMetaData GetMetaData(InventoryItem boosterId)
	{
		return InventoryManager.Instance.GetMetaData<BoosterMetaData>(boosterId);
	}
}

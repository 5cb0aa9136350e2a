using PuzzleGame;
using Synetro;

/// <summary>
/// Bonus drops: one may appear on the board after enough moves, and the drops collected (the
/// inventory item "BonusDrop") fill up towards a prize.
/// </summary>
public class BonusDropManager : Singleton<BonusDropManager> {

	int movesSinceLastDrop;

	static BonusDropConfig Config {
		get { return ConfigurationManager.Get<BonusDropConfig>(); }
	}

	public int DropsRequiredForPrize {
		get { return Config.DropsRequiredForPrize; }
	}

	public bool CanSpawnItem {
		get { return movesSinceLastDrop >= Config.MovesBetweenDrops; }
	}

	public void MarkMove() {
		movesSinceLastDrop++;
	}

	public void ResetMoves() {
		movesSinceLastDrop = 0;
	}

	public void CollectDrop() {
		InventoryManager.Instance.Add("BonusDrop", 1, "BonusDropCollected");
	}

	[SettingsProvider("bd")]
	public class PersistableState {
		[JsonSerializable("se")]
		public bool HasSeenExplanation { get; set; }
	}
}

using System.Collections;
using PuzzleGame;
using Synetro;

/// <summary>
/// Bonus drops: one may appear on the board after enough moves, and the drops collected (the
/// inventory item "BonusDrop") fill up towards a prize, which is claimed on the map once reached.
/// </summary>
public class BonusDropManager : Singleton<BonusDropManager>, MapPopupManager.IMapPopup {

	int movesSinceLastDrop;

	public BonusDropManager() {
		MapPopupManager.Instance.RegisterPopupObject(this);
	}

	static BonusDropConfig Config {
		get { return ConfigurationManager.Get<BonusDropConfig>(); }
	}

	public int DropsRequiredForPrize {
		get { return Config.DropsRequiredForPrize; }
	}

	public int DropsCollected {
		get { return InventoryManager.Instance.GetAmount("BonusDrop"); }
	}

	public float NormalizedPrizeProgress {
		get { return (float)DropsCollected / DropsRequiredForPrize; }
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

	/// <summary>
	/// Takes the drops the prize needs and gives the prize.
	/// </summary>
	public ItemAmount ClaimPrize() {
		InventoryManager.Instance.Consume("BonusDrop", DropsRequiredForPrize, "BonusDropPrize");
		InventoryManager.Instance.Add(Config.Prize.ItemId, Config.Prize.Amount, "BonusDropPrize");
		return Config.Prize;
	}

	public void TryShowPopup(int unlockedLevelIndex, MapPopupManager.PopupFlow popupFlow) {
		if (DropsCollected >= DropsRequiredForPrize) {
			popupFlow.AddPopup(ShowRewardView());
		}
	}

	IEnumerator ShowRewardView() {
		bool finished = false;
		UIViewManager.Instance.ShowView<BonusDropRewardView>(new BonusDropRewardView.Params { finished = () => finished = true });
		while (!finished) {
			yield return null;
		}
	}

	[SettingsProvider("bd")]
	public class PersistableState {
		[JsonSerializable("se")]
		public bool HasSeenExplanation { get; set; }
	}
}

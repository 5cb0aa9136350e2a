using UnityEngine;

/// <summary>
/// A level rush reward's present on its map dot. Tapping it shows what the reward holds.
/// </summary>
public class LevelRushPresent : MonoBehaviour {
	public int rewardIndex;
	public SkeletonAnimation skeletonAnimation;

	void OnClick() {
		LevelRushManagerBase.Instance.ShowPresentInfoView(rewardIndex);
	}
}

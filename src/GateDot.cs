using UnityEngine;

/// <summary>
/// The dot of a gate on the main map. It shows locked until the player has reached the gate.
/// </summary>
public class GateDot : MapDot
{
	public GameObject lockedRoot;

	protected override ILevelCollection LevelContext
	{
		get { return SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>(); }
	}

	protected override void UpdateUI(bool isGameRunning)
	{
		// Progress is only known in play mode.
		if (isGameRunning)
		{
			lockedRoot.SetActive(!Level.IsUnlocked);
		}
	}
}

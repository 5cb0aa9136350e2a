/// <summary>
/// The gates of the main map. A gate is a level that bars the way on until it is opened; the
/// current gate is the one the player has reached, the farthest unlocked level when that is a gate.
/// </summary>
public class GateManager
{

	// The current gate when UpdateGate last looked.
	LevelProxy lastGate;

	public static GateManager Instance { get; private set; }

	public GateManager()
	{
		Instance = this;
	}

	public LevelProxy GetCurrentGate()
	{
		LevelProxy farthest = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelProxy();
		return farthest.LevelMetaData is GateMetaData ? farthest : LevelProxy.Invalid;
	}

	/// <summary>
	/// Looks at the gates after progress has changed and emits GateCompleted for a gate that has
	/// been opened since the last look.
	/// </summary>
	public void UpdateGate()
	{
		LevelProxy gate = lastGate;
		lastGate = GetCurrentGate();
		if (gate.IsValid && gate.IsCompleted)
		{
			GameEventManager.Instance.Emit(GameEventType.GateCompleted, gate.Index, 1);
		}
	}
}

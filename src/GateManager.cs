/// <summary>
/// The gates of the main map. A gate is a level that bars the way on until it is opened; the
/// current gate is the one the player has reached, the farthest unlocked level when that is a gate
/// not yet opened. Each of the gate's own levels won gives a key; with a key for each, the gate can
/// be opened.
/// </summary>
public class GateManager
{
	public interface IGateDataProvider
	{
		// The levels the gates stand among.
		LevelDatabase LevelDatabase { get; }
	}

	[SettingsProvider("gt")]
	public class PersistableState
	{
		public PersistableState()
		{
			gate = -1;
		}

		// The level index of the gate the keys are for.
		[JsonSerializable("g")]
		public int gate;

		[JsonSerializable("k")]
		public int keys;
	}

	readonly IGateDataProvider dataProvider;

	// The current gate when UpdateGate last looked.
	LevelProxy lastGate = LevelProxy.Invalid;

	public static GateManager Instance { get; private set; }

	public GateManager(IGateDataProvider dataProvider)
	{
		this.dataProvider = dataProvider;
		Instance = this;
	}

	static PersistableState State
	{
		get { return UserSettingsManager.Get<PersistableState>(); }
	}

	public LevelProxy GetCurrentGate()
	{
		LevelDatabase levels = dataProvider.LevelDatabase;
		LevelProxy farthest = LevelProxy.Invalid;
		for (int i = 0; i < levels.NumberOfAvailableLevels && levels.IsUnlocked(i); i++)
		{
			farthest = levels.GetLevel(i);
		}
		return farthest.LevelMetaData is GateMetaData && !farthest.IsCompleted ? farthest : LevelProxy.Invalid;
	}

	// The keys won for the current gate.
	public int Keys
	{
		get { return State.gate == GetCurrentGate().Index ? State.keys : 0; }
	}

	static GateLevelDatabase GateLevels(LevelProxy gate)
	{
		return ((Gate)gate.LevelAsset).gateLevels;
	}

	/// <summary>
	/// The current gate's level to play next: the first it has no key for.
	/// </summary>
	public LevelProxy CurrentGateLevel
	{
		get { return GateLevels(GetCurrentGate()).GetLevel(Keys); }
	}

	public bool CurrentGateComplete
	{
		get
		{
			LevelProxy gate = GetCurrentGate();
			return gate.IsValid && Keys >= GateLevels(gate).NumberOfAvailableLevels;
		}
	}

	/// <summary>
	/// A key for the current gate.
	/// </summary>
	public void AddKey(string from)
	{
		State.keys = Keys + 1;
		State.gate = GetCurrentGate().Index;
		UserSettingsManager.Instance.SaveLocalSettings();
	}

	// The gates open by keys alone: there is no waiting time to start over.
	public void ResetTimer()
	{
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

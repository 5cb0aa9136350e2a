/// <summary>
/// What a game event reports; see GameEventManager.Emit.
/// </summary>
public enum GameEventType
{
	LevelStart,
	LevelEnd,
	BoosterActivated,
	ChainResolved,
	FirstPlaceOnLeaderboard,
	GateCompleted,
}

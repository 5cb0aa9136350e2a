/// <summary>
/// One event as GameEventManager.OnGameEvent hands it to listeners.
/// </summary>
public class GameEvent
{
	// The map's listeners name the kinds in this older form.
	public static class Type
	{
		public const GameEventType GATE_COMPLETED = GameEventType.GateCompleted;
	}

	public readonly GameEventType type;
	// What the event is about: a level index, a booster, or null.
	public readonly object context;
	public readonly int amount;

	public GameEvent(GameEventType type, object context, int amount)
	{
		this.type = type;
		this.context = context;
		this.amount = amount;
	}
}

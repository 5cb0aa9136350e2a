using System;

/// <summary>
/// The game's event bus: what happens in play and on the map is emitted here for whoever listens.
/// </summary>
public class GameEventManager
{
	public static GameEventManager Instance { get; private set; }

	public event Action<GameEvent> OnGameEvent;

	public GameEventManager()
	{
		Instance = this;
	}

	public void Emit(GameEventType type, object context, int amount)
	{
		if (OnGameEvent != null)
		{
			OnGameEvent(new GameEvent(type, context, amount));
		}
	}
}

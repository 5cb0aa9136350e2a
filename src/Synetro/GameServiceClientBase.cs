namespace Synetro {

	/// <summary>
	/// The framework's client of the game's servers, handed to the managers that talk to them.
	/// </summary>
	public abstract class GameServiceClientBase {
	}
}

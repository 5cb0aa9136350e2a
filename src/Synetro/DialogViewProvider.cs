namespace Synetro {

	/// <summary>
	/// The game-side base of the providers that the framework's managers are handed.
	/// </summary>
	public class DialogViewProvider {
	}
}

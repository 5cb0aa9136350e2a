namespace Synetro {

	/// <summary>
	/// A user of the game's cloud services.
	/// </summary>
	public class CloudUser {
	}
}

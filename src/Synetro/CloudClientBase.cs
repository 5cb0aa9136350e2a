using System.Collections;

namespace Synetro {

	/// <summary>
	/// The framework's client of the game's cloud server, on which the player's Facebook user is
	/// registered.
	/// </summary>
	public abstract class CloudClientBase {

		// Null while no Facebook user is registered.
		public string RegisteredFacebookId {
			get { return CloudSaveServer.RegisteredFacebookUser(); }
		}

		public IEnumerator RegisterFacebookUser(string facebookId) {
			CloudSaveServer.RegisterFacebookUser(facebookId);
			yield break;
		}
	}
}

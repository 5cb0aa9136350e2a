using System;

namespace Synetro {

	/// <summary>
	/// The game's session with the Facebook SDK. The events tell when the player logs in or out.
	/// </summary>
	public class FacebookClient {

		public event Action FacebookLogin;

		public event Action FacebookLogout;
	}
}

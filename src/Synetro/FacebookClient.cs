using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;

namespace Synetro {

	/// <summary>
	/// The game's session with the Facebook SDK. The events tell when the player logs in or out.
	/// </summary>
	public class FacebookClient {

		public event Action FacebookLogin;

		public event Action FacebookLogout;

		public bool IsSessionValid {
			get { return FB.IsLoggedIn; }
		}

		public string UserId {
			get { return FB.UserId; }
		}

		public List<string> Friends {
			get { return FB.Friends; }
		}

		public IEnumerator Login() {
			bool done = false;
			FB.LogIn(success => done = true);
			while (!done) {
				yield return null;
			}
			if (IsSessionValid && FacebookLogin != null) {
				FacebookLogin();
			}
		}
	}
}

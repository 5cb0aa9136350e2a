using System;

namespace Synetro {

	/// <summary>
	/// Tells when a new play session starts: each time the app comes back to the foreground.
	/// </summary>
	public class GameSessionManager {

		public static GameSessionManager Instance { get; private set; }

		public event Action NewSessionStarted;

		public GameSessionManager() {
			Instance = this;
			ActivityManager.onResumeEvent += HandleResume;
		}

		void HandleResume() {
			if (NewSessionStarted != null) {
				NewSessionStarted();
			}
		}
	}
}

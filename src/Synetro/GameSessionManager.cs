using System;
using UnityEngine;

namespace Synetro {

	/// <summary>
	/// Tells when a new play session starts: when the app comes back to a map after being away for
	/// the configured timeout.
	/// </summary>
	public class GameSessionManager {

		public interface IGameSessionManagerProvider {
			GameSessionConfig Configuration { get; }
			bool IsOnAMap { get; }
		}

		public static GameSessionManager Instance { get; private set; }

		public event Action NewSessionStarted;

		readonly IGameSessionManagerProvider provider;
		float pausedAt;

		public GameSessionManager(IGameSessionManagerProvider provider) {
			Instance = this;
			this.provider = provider;
			ActivityManager.onPauseEvent += HandlePause;
			ActivityManager.onResumeEvent += HandleResume;
		}

		void HandlePause() {
			pausedAt = Time.realtimeSinceStartup;
		}

		// Back in a level, the player carries on with the session.
		void HandleResume() {
			if (Time.realtimeSinceStartup - pausedAt >= provider.Configuration.SessionTimeoutSeconds && provider.IsOnAMap && NewSessionStarted != null) {
				NewSessionStarted();
			}
		}
	}
}

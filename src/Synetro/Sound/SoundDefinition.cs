using System;
using UnityEngine;

namespace Synetro.Sound {

	/// <summary>
	/// A sound the game can trigger. Nothing is audible here, so Play hands back no AudioSource.
	/// </summary>
	[Serializable]
	public class SoundDefinition {
		int sequentialIndex;

		public AudioSource Play(float pitch = 1f, bool loop = false) {
			return null;
		}

		/// <summary>
		/// Plays the next step of a sequence (e.g. rising stars); ResetSequential starts it over.
		/// </summary>
		public void PlaySequential() {
			Play();
			this.sequentialIndex++;
		}

		public void ResetSequential() {
			this.sequentialIndex = 0;
		}
	}
}

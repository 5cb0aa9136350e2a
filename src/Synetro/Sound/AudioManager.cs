using UnityEngine;

namespace Synetro.Sound {

	/// <summary>
	/// Keeps the music choice and the sound settings. Created on first use and kept across scenes.
	/// </summary>
	public class AudioManager : MonoBehaviour {
		static AudioManager instance;

		SoundDefinition music;
		bool musicPersistsOnSceneLoad;
		bool musicPaused;
		bool soundEffectsActive = true;

		public static AudioManager Instance {
			get {
				if (instance == null) {
					var go = new GameObject("AudioManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<AudioManager>();
				}
				return instance;
			}
		}

		public bool SoundEffectsActive {
			get { return soundEffectsActive; }
		}

		/// <summary>
		/// Null stops the music.
		/// </summary>
		public void SetMusic(SoundDefinition music, bool persistOnSceneLoad = false) {
			this.music = music;
			this.musicPersistsOnSceneLoad = persistOnSceneLoad;
		}

		public void PauseMusic(bool pause) {
			this.musicPaused = pause;
		}
	}
}

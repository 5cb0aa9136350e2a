// Stand-in for Unity's UnityEngine.ParticleSystem: emits nothing; it plays from Play until Stop
// or until its start delay and duration have passed (by Time.time).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public float startDelay;
		public float startLifetime = 5f;

		float playedAt;
		bool played;

		public bool isPlaying { get { return played && Time.time < playedAt + startDelay + duration; } }

		// As in Unity, Play and Stop also reach the systems below this one.
		public void Play()
		{
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>())
			{
				system.played = true;
				system.playedAt = Time.time;
			}
		}

		public void Stop()
		{
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true))
				system.played = false;
		}
	}
}

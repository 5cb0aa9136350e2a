// Stand-in for Unity's UnityEngine.AudioSource: holds its settings and plays nothing, so it is
// never playing and its output is silence.
using System;

namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public float pitch = 1f;
		public float spatialBlend;
		public bool mute;

		public bool isPlaying { get { return false; } }

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public void GetOutputData(float[] samples, int channel)
		{
			Array.Clear(samples, 0, samples.Length);
		}
	}
}

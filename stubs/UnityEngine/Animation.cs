// Stand-in for Unity's legacy UnityEngine.Animation: holds its clip's state, animates nothing.
using System.Collections;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;

		AnimationState state;

		AnimationState State
		{
			get
			{
				if (state == null)
					state = new AnimationState();
				return state;
			}
		}

		public bool Play()
		{
			return clip != null;
		}

		public void Sample()
		{
		}

		// As in Unity, stopping rewinds the clip.
		public void Stop()
		{
			if (clip != null)
				State.time = 0f;
		}

		public IEnumerator GetEnumerator()
		{
			AnimationState[] states = clip == null ? new AnimationState[0] : new[] { State };
			return states.GetEnumerator();
		}
	}
}

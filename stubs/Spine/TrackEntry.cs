// Stand-in for the Spine runtime's Spine.TrackEntry: an animation playing on a track (its time, ending at its animation's length, 0 for one the skeleton data lacks).
namespace Spine {

	public class TrackEntry {
		public readonly string animationName;
		public bool loop;
		public float time;
		public float endTime;
		public float timeScale = 1f;
		public float delay;
		internal TrackEntry next;

		public event AnimationState.EventDelegate Event;
		internal Animation animation;

		public TrackEntry(string animationName, bool loop) {
			this.animationName = animationName;
			this.loop = loop;
		}

		internal void OnEvent(AnimationState state, int trackIndex, Event e) {
			if (this.Event != null) {
				this.Event(state, trackIndex, e);
			}
		}

		public float Time {
			get { return this.time; }
			set { this.time = value; }
		}

		public float EndTime {
			get { return this.endTime; }
			set { this.endTime = value; }
		}

		public float TimeScale {
			get { return this.timeScale; }
			set { this.timeScale = value; }
		}
	}
}

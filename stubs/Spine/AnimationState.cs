// Stand-in for the Spine runtime's Spine.AnimationState: keeps the tracks and their times, poses nothing.
using System.Collections.Generic;

namespace Spine {

	public class AnimationState {
		public delegate void EventDelegate(AnimationState state, int trackIndex, Event e);

		// Indexed by track; a cleared track is null. Unlike Spine, empty tracks at the end are
		// dropped, so Count reaches 0 once every track is done.
		readonly List<TrackEntry> tracks = new List<TrackEntry>();

		public List<TrackEntry> Tracks {
			get { return this.tracks; }
		}

		public float TimeScale = 1f;
		readonly SkeletonData data;

		public AnimationState(SkeletonData data) {
			this.data = data;
		}

		public TrackEntry GetCurrent(int trackIndex) {
			return trackIndex < this.tracks.Count ? this.tracks[trackIndex] : null;
		}

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop) {
			var entry = NewEntry(animationName, loop);
			while (this.tracks.Count <= trackIndex) {
				this.tracks.Add(null);
			}
			this.tracks[trackIndex] = entry;
			return entry;
		}

		/// <summary>
		/// Queues after the track's last entry; a delay of 0 or less counts from that entry's end.
		/// </summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay) {
			TrackEntry last = GetCurrent(trackIndex);
			if (last == null) {
				TrackEntry first = SetAnimation(trackIndex, animationName, loop);
				first.delay = delay;
				return first;
			}
			while (last.next != null) {
				last = last.next;
			}
			var entry = NewEntry(animationName, loop);
			entry.delay = delay <= 0f ? delay + last.endTime : delay;
			last.next = entry;
			return entry;
		}

		TrackEntry NewEntry(string animationName, bool loop) {
			var entry = new TrackEntry(animationName, loop);
			entry.animation = this.data.FindAnimation(animationName);
			if (entry.animation != null) {
				entry.endTime = entry.animation.Duration;
			}
			return entry;
		}

		public void ClearTrack(int trackIndex) {
			if (trackIndex < this.tracks.Count) {
				this.tracks[trackIndex] = null;
			}
			while (this.tracks.Count > 0 && this.tracks[this.tracks.Count - 1] == null) {
				this.tracks.RemoveAt(this.tracks.Count - 1);
			}
		}

		public void ClearTracks() {
			this.tracks.Clear();
		}

		/// <summary>
		/// Advances every track, firing the events its animation passes; a queued entry takes over
		/// once its delay has passed, and a non-looping entry with nothing queued is cleared at its end.
		/// </summary>
		public void Update(float delta) {
			for (int i = 0; i < this.tracks.Count; i++) {
				TrackEntry current = this.tracks[i];
				if (current == null) {
					continue;
				}
				float last = current.time;
				current.time += delta * current.timeScale * this.TimeScale;
				if (current.animation != null) {
					foreach (Event e in current.animation.Events) {
						if (e.Time > last && e.Time <= current.time) {
							current.OnEvent(this, i, e);
						}
					}
				}
				TrackEntry next = current.next;
				if (next != null) {
					if (current.time >= next.delay) {
						next.time = current.time - next.delay;
						this.tracks[i] = next;
					}
				} else if (!current.loop && current.time >= current.endTime) {
					ClearTrack(i);
				}
			}
		}
	}
}

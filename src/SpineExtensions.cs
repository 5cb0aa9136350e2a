using System.Collections;
using Spine;

/// <summary>
/// Helpers over the Spine runtime.
/// </summary>
public static class SpineExtensions {

	/// <summary>
	/// Sets the animation on the track and returns its entry. clearTrack empties the track first,
	/// so nothing queued on it carries over.
	/// </summary>
	public static TrackEntry PlayAnimation(this SkeletonAnimation skeletonAnimation, int track, string animationName, bool loop = false, bool clearTrack = false) {
		if (clearTrack) {
			skeletonAnimation.state.ClearTrack(track);
		}
		return skeletonAnimation.state.SetAnimation(track, animationName, loop);
	}

	/// <summary>
	/// Plays the animation on track 0 from startTime to endTime over duration seconds, setting the
	/// track's time itself. An endTime below 0 means the animation's end; a duration of 0 or less
	/// plays the stretch at speed times its own pace.
	/// </summary>
	public static IEnumerator PlayTimeline(this SkeletonAnimation skeletonAnimation, string animationName, float startTime, float endTime = -1f, float duration = 0f, float speed = 1f) {
		TrackEntry entry = skeletonAnimation.PlayAnimation(0, animationName);
		entry.TimeScale = 0f;
		if (endTime < 0f) {
			endTime = entry.EndTime;
		}
		if (duration <= 0f) {
			duration = (endTime - startTime) / speed;
		}
		yield return FiberAnimation.Animate(duration, t => entry.Time = startTime + (endTime - startTime) * t);
	}

	/// <summary>
	/// Plays the animation on track 0 until its event of that name, or until it ends or is replaced.
	/// </summary>
	public static IEnumerator PlayUntilEvent(this SkeletonAnimation skeletonAnimation, string animationName, string eventName) {
		TrackEntry entry = skeletonAnimation.PlayAnimation(0, animationName);
		bool reached = false;
		entry.Event += (state, trackIndex, e) => {
			if (e.Data.Name == eventName) {
				reached = true;
			}
		};
		while (!reached && skeletonAnimation.state.GetCurrent(0) == entry) {
			yield return null;
		}
	}

	/// <summary>
	/// Loops the animation on track 0 between its two events: at endEvent it jumps back to where
	/// startEvent was. Carries on the animation if track 0 already plays it (as after
	/// PlayUntilEvent up to startEvent), so the loop starts where it stands. Ends once the track
	/// plays something else or the animation ends.
	/// </summary>
	public static IEnumerator PlayLoopBetweenEvents(this SkeletonAnimation skeletonAnimation, string animationName, string startEvent, string endEvent) {
		TrackEntry entry = skeletonAnimation.state.GetCurrent(0);
		if (entry == null || entry.animationName != animationName) {
			entry = skeletonAnimation.PlayAnimation(0, animationName);
		}
		float loopStart = entry.Time;
		bool loopEnded = false;
		entry.Event += (state, trackIndex, e) => {
			if (e.Data.Name == startEvent) {
				loopStart = entry.Time;
			} else if (e.Data.Name == endEvent) {
				loopEnded = true;
			}
		};
		while (skeletonAnimation.state.GetCurrent(0) == entry) {
			if (loopEnded) {
				entry.Time = loopStart;
				loopEnded = false;
			}
			yield return null;
		}
	}
}

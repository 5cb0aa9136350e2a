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
}

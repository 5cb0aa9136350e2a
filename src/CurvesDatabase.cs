using UnityEngine;

/// <summary>
/// Shared animation curves for effects and boosters.
/// </summary>
public class CurvesDatabase : SingletonAsset<CurvesDatabase> {
	public AnimationCurve easeInOut;
	public AnimationCurve wobblyScaleIn;
	public AnimationCurve bonusBuzzMovesWobble;
	// Stands in for the music's loudness when the singing bee has no sound to follow.
	public AnimationCurve SingingCurveNoSound;
	// A view's or bubble's scale as it slides or scales in and out.
	public AnimationCurve viewSlideIn;
	public AnimationCurve viewScaleIn;
	public AnimationCurve viewSlideOut;
}

using UnityEngine;

namespace FiberUtils {

	public static class AnimationCurveExtensions {

		/// <summary>
		/// The time of the last key; 0 for a curve without keys.
		/// </summary>
		public static float Duration(this AnimationCurve curve) {
			Keyframe[] keys = curve.keys;
			return keys.Length == 0 ? 0f : keys[keys.Length - 1].time;
		}

		/// <summary>
		/// Evaluates at t of the curve's length, t running from 0 to 1.
		/// </summary>
		public static float EvaluateNormalized(this AnimationCurve curve, float t) {
			return curve.Evaluate(t * curve.Duration());
		}
	}
}

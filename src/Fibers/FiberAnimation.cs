using System;
using System.Collections;
using FiberUtils;
using UnityEngine;

namespace Fibers {

	/// <summary>
	/// Animations that run as coroutines. A duration of 0 (or less) means the curve's own duration;
	/// otherwise the curve is stretched over the duration. A null curve runs linearly from 0 to 1.
	/// </summary>
	public static class FiberAnimation {

		/// <summary>
		/// Calls step with the curve's value every frame, from time 0 to the end, ending with the
		/// value at the end.
		/// </summary>
		public static IEnumerator Animate(float duration, AnimationCurve curve, Action<float> step, bool ignoreTimeScale = false) {
			duration = DurationOf(duration, curve);
			float elapsed = 0f;
			while (elapsed < duration) {
				step(Evaluate(curve, elapsed / duration));
				yield return null;
				elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			}
			step(Evaluate(curve, 1f));
		}

		public static IEnumerator Animate(float duration, Action<float> step) {
			return Animate(duration, null, step);
		}

		private static float DurationOf(float duration, AnimationCurve curve) {
			return duration > 0f || curve == null ? duration : curve.Duration();
		}

		private static float Evaluate(AnimationCurve curve, float t) {
			return curve != null ? curve.EvaluateNormalized(t) : t;
		}

		public static Vector3 LerpNoClamp(Vector3 from, Vector3 to, float t) {
			return from + (to - from) * t;
		}

		public static IEnumerator ScaleTransform(this Transform transform, Vector3 from, Vector3 to, AnimationCurve curve, float duration = 0f) {
			return Animate(duration, curve, t => transform.localScale = LerpNoClamp(from, to, t));
		}

		public static IEnumerator MoveTransform(Transform transform, Vector3 from, Vector3 to, AnimationCurve curve, float duration) {
			return Animate(duration, curve, t => transform.position = LerpNoClamp(from, to, t));
		}

		public static IEnumerator MoveLocalTransform(Transform transform, Vector3 from, Vector3 to, AnimationCurve curve = null, float duration = 0f) {
			return Animate(duration, curve, t => transform.localPosition = LerpNoClamp(from, to, t));
		}

		/// <summary>
		/// Turns the local rotation through the Euler angles in between, so from 0 to 360 is a full
		/// turn.
		/// </summary>
		public static IEnumerator RotateTransform(Transform transform, Vector3 fromEuler, Vector3 toEuler, AnimationCurve curve, float duration = 0f) {
			return Animate(duration, curve, t => transform.localRotation = Quaternion.Euler(LerpNoClamp(fromEuler, toEuler, t)));
		}

		public static IEnumerator RotateTransform(Transform transform, Quaternion from, Quaternion to, AnimationCurve curve, float duration) {
			return Animate(duration, curve, t => transform.localRotation = Quaternion.Slerp(from, to, t));
		}

		/// <summary>
		/// Shakes the local position around origin by up to amount units, tremor radians a second,
		/// scaled by the curve (by default fading out), and puts it back on origin at the end. Seed
		/// offsets the shake so that objects shaken together differ.
		/// </summary>
		public static IEnumerator ShakeLocalPosition(Transform transform, Vector3 origin, AnimationCurve curve, float duration, float amount, float tremor, float seed = 0f) {
			duration = DurationOf(duration, curve);
			float elapsed = 0f;
			while (elapsed < duration) {
				float strength = curve != null ? curve.EvaluateNormalized(elapsed / duration) : 1f - elapsed / duration;
				float phase = seed + elapsed * tremor;
				transform.localPosition = origin + new Vector3(Mathf.Sin(phase), Mathf.Cos(phase * 1.3f), 0f) * amount * strength;
				yield return null;
				elapsed += Time.deltaTime;
			}
			transform.localPosition = origin;
		}
	}
}

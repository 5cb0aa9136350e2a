using System.Collections;
using Fibers;
using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// Widget animations that run as coroutines, with FiberAnimation's duration and curve rules.
	/// </summary>
	public static class UIFiberAnimations {

		public static IEnumerator FadeAlpha(UIWidget widget, float from, float to, float duration, AnimationCurve curve) {
			return FiberAnimation.Animate(duration, curve, t => widget.Alpha = from + (to - from) * t);
		}
	}
}

using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera of the top-most view.
/// </summary>
public static class CameraShaker {

	/// <summary>
	/// Shakes the camera around where it stands by up to magnitude units, tremor radians a second,
	/// fading to nothing over duration, and puts it back at the end. Seed offsets the shake.
	/// </summary>
	public static IEnumerator ShakeDecreasing(float duration, float magnitude, float tremor = 20f, float seed = 0f, bool ignoreTimeScale = false) {
		Transform camera = UIViewManager.Instance.FindTopMostCameraWithViews().transform;
		Vector3 origin = camera.localPosition;
		for (float elapsed = 0f; elapsed < duration; elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) {
			float phase = seed + elapsed * tremor;
			camera.localPosition = origin + new Vector3(Mathf.Sin(phase), Mathf.Cos(phase * 1.3f), 0f) * magnitude * (1f - elapsed / duration);
			yield return null;
		}
		camera.localPosition = origin;
	}
}

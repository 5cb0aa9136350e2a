using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// Swells its transform from scale one by up to scaleInfluence and back, speed pulses a second;
	/// a speed of 0 holds it where it is.
	/// </summary>
	public class ScalePulsator : MonoBehaviour {

		public float speed = 1f;
		public Vector3 scaleInfluence = new Vector3(0.1f, 0.1f, 0f);

		float phase;

		void Update() {
			phase += Time.deltaTime * speed * 2f * Mathf.PI;
			transform.localScale = Vector3.one + scaleInfluence * ((1f - Mathf.Cos(phase)) * 0.5f);
		}
	}
}

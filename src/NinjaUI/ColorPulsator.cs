using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// Moves a widget's colour from one colour to another and back, speed pulses a second, while
	/// enabled.
	/// </summary>
	public class ColorPulsator : MonoBehaviour {

		[SerializeField] private UIWidget widget;
		[SerializeField] private Color from = Color.white;
		[SerializeField] private Color to = Color.white;
		[SerializeField] private float speed = 1f;

		float phase;

		void Update() {
			phase += Time.deltaTime * speed * 2f * Mathf.PI;
			widget.Color = Color.Lerp(from, to, (1f - Mathf.Cos(phase)) * 0.5f);
		}
	}
}

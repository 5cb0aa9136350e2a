using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// Fills its widget part of the way, from 0 (empty) to 1 (full), as a progress bar.
	/// </summary>
	public class UIFillModifier : MonoBehaviour {

		[SerializeField] private float fillAmount;

		public float FillAmount {
			get { return fillAmount; }
			set { fillAmount = value; }
		}
	}
}

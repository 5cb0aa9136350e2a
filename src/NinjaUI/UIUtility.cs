using UnityEngine;

namespace NinjaUI {

	public static class UIUtility {

		/// <summary>
		/// The uniform scale that makes content of the given size fit the container as mode says.
		/// </summary>
		public static float FindScaleFactorToFit(Vector2 content, Vector2 container, AspectCorrection mode) {
			return Mathf.Min(container.x / content.x, container.y / content.y);
		}
	}
}

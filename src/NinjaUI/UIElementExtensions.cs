using UnityEngine;

namespace NinjaUI {

	public static class UIElementExtensions {

		public static UIElement GetElement(this Component component) {
			return component.GetComponent<UIElement>();
		}

		// Zero for an object that is no UI element.
		public static Vector2 GetElementSize(this Component component) {
			UIElement element = component.GetComponent<UIElement>();
			return element != null ? element.Size : Vector2.zero;
		}
	}
}

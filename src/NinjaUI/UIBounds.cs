using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// A rectangle grown to hold the rectangles put into it; starts as Empty.
	/// </summary>
	public struct UIBounds {
		Vector2 min;
		Vector2 max;

		public static UIBounds Empty {
			get {
				UIBounds bounds;
				bounds.min = new Vector2(float.MaxValue, float.MaxValue);
				bounds.max = new Vector2(float.MinValue, float.MinValue);
				return bounds;
			}
		}

		public Vector2 Center {
			get { return (min + max) * 0.5f; }
		}

		public Vector2 Size {
			get { return max - min; }
		}

		public void Encapsulate(Rect rect) {
			min = Vector2.Min(min, rect.min);
			max = Vector2.Max(max, rect.max);
		}
	}
}

using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// A rectangle of the UI, centred on its transform, in world units (a pixel each under a view camera).
	/// </summary>
	public class UIElement : MonoBehaviour {

		[SerializeField] private Vector2 size;

		public Vector2 Size {
			get { return size; }
			set { size = value; }
		}

		public void SetSizeAndDoLayout(Vector2 size) {
			Size = size;
		}

		public Rect GetRectInWorldPos() {
			Vector3 scale = transform.lossyScale;
			Vector2 worldSize = new Vector2(size.x * scale.x, size.y * scale.y);
			Vector3 center = transform.position;
			return new Rect(center.x - worldSize.x * 0.5f, center.y - worldSize.y * 0.5f, worldSize.x, worldSize.y);
		}
	}
}

using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// An element that is drawn, with a colour and an alpha.
	/// </summary>
	public class UIWidget : UIElement {

		public static readonly Vector3 DEFAULT_VECTOR3_ONE = Vector3.one;

		[SerializeField] private Color color = Color.white;

		public Color Color {
			get { return color; }
			set { color = value; }
		}

		public float Alpha {
			get { return color.a; }
			set { color.a = value; }
		}

		// Asks for the widget's mesh to be built again; the widgets here build no mesh.
		public void MarkAsChanged() {
		}

		// The material the widget's mesh is drawn with.
		protected virtual Material GetMaterial() {
			return null;
		}

		// Adds the widget's geometry to data when its mesh is built.
		protected virtual void OnFill(MeshData data) {
		}
	}
}

using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// A panel whose content, under ScrollRoot, is moved by the scroll offset. With a pixel-perfect
	/// camera set, the content is placed on whole pixels while the offset itself stays exact.
	/// </summary>
	public class UIScrollablePanel : MonoBehaviour {

		[SerializeField] private Transform scrollRoot;

		public Vector2 actualScrollOffset;

		public Camera pixelPerfectCamera;

		public Transform ScrollRoot {
			get { return scrollRoot; }
		}

		public void SetScroll(Vector2 offset) {
			actualScrollOffset = offset;
			if (pixelPerfectCamera != null) {
				offset = new Vector2(Mathf.Round(offset.x), Mathf.Round(offset.y));
			}
			scrollRoot.localPosition = new Vector3(offset.x, offset.y, scrollRoot.localPosition.z);
		}
	}
}

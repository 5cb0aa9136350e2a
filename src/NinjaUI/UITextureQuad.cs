using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// A widget that shows a whole texture on a quad of its size.
	/// </summary>
	public class UITextureQuad : UIWidget {

		[SerializeField] private Texture2D texture;

		public void SetTexture(Texture2D texture) {
			this.texture = texture;
		}
	}
}

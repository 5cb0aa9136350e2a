using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// A quad that shows the texture at a Resources path, loaded when the path is set.
	/// </summary>
	public class UIResourceQuad : UIWidget {

		string textureResource;
		Texture2D texture;

		public string TextureResource {
			get { return textureResource; }
			set {
				textureResource = value;
				texture = Resources.Load<Texture2D>(value);
			}
		}
	}
}

/*
 * A widget showing the sprite of its atlas named by SpriteName; setting the name just stores it.
 */
using UnityEngine;

namespace NinjaUI {

	public class UISprite : UIWidget {

		[SerializeField] private UIAtlas atlas;
		[SerializeField] private string spriteName;

		public UIAtlas Atlas { get { return atlas; } }

		public string SpriteName {
			get { return spriteName; }
			set { spriteName = value; }
		}
	}
}

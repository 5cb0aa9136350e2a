using System;
using System.Collections.Generic;
using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// The sprites cut out of one texture, by name.
	/// </summary>
	public class UIAtlas : MonoBehaviour {

		[Serializable]
		public class Sprite {
			public string name;
			public Rect outer;
		}

		[SerializeField] private List<Sprite> sprites;

		// Null when the atlas has no sprite of that name.
		public Sprite GetSprite(string name) {
			return sprites.Find(s => s.name == name);
		}
	}
}

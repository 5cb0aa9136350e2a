/*
 * Gives an object and every object beneath it, to any depth, the same layer.
 */
using UnityEngine;

namespace NinjaUI {

	public static class GameObjectExtensions {

		public static void SetLayerRecursively(this GameObject go, int layer) {
			go.layer = layer;
			foreach (Transform child in go.transform)
				SetLayerRecursively(child.gameObject, layer);
		}
	}
}

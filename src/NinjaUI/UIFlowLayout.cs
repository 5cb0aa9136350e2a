using System.Collections.Generic;
using UnityEngine;

namespace NinjaUI {

	/// <summary>
	/// Lines up its active children in a row, by their element widths with spacing between them,
	/// centred on itself.
	/// </summary>
	public class UIFlowLayout : MonoBehaviour {

		[SerializeField] private float spacing;

		public void Layout() {
			List<Transform> children = new List<Transform>();
			float width = 0f;
			foreach (Transform child in transform) {
				if (child.gameObject.activeSelf) {
					width += (children.Count > 0 ? spacing : 0f) + child.GetElementSize().x;
					children.Add(child);
				}
			}

			float x = -width * 0.5f;
			foreach (Transform child in children) {
				float childWidth = child.GetElementSize().x;
				Vector3 position = child.localPosition;
				position.x = x + childWidth * 0.5f;
				child.localPosition = position;
				x += childWidth + spacing;
			}
		}
	}
}

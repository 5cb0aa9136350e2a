using UnityEngine;

namespace NinjaUI {

	// What a button hands its handler: the button's GameObject and its payload.
	public class UIEvent {
		public GameObject sender;
		public object payload;
	}
}

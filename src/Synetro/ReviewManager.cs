using System;
using System.Collections;

namespace Synetro {

	/// <summary>
	/// Asks the player for a store review after progress. The prompt is the app store's own dialog,
	/// which this build doesn't have, so it is never shown.
	/// </summary>
	public class ReviewManager {

		public IEnumerator MarkRun(Action<bool> shown) {
			shown(false);
			yield break;
		}
	}
}

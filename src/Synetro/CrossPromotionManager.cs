using System.Collections;

namespace Synetro {

	/// <summary>
	/// Shows promotions of other games that the cross-promotion server offers for a placement. No
	/// such server is part of this build, so there is never one to show.
	/// </summary>
	public class CrossPromotionManager {

		public static CrossPromotionManager Instance { get; private set; }

		public CrossPromotionManager() {
			Instance = this;
		}

		public IEnumerator ShowPopup(bool force, string placement) {
			yield break;
		}
	}
}

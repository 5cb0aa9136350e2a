using NinjaUI;

namespace Synetro {

	/// <summary>
	/// Asks the player to rate the game. Closes with true to rate, false for later.
	/// </summary>
	public class ReviewView : UIView {

		void RateClicked(UIEvent e) {
			Close(true);
		}

		void LaterClicked(UIEvent e) {
			Close(false);
		}
	}
}

using NinjaUI;

namespace Synetro {

	/// <summary>
	/// A note that something is loading; it stays until it is closed.
	/// </summary>
	public class ProgressView : UIView {

		public UILabel message;

		protected override void ViewLoad(object[] parameters) {
			message.text = parameters[0] as string;
		}
	}
}

namespace NinjaUI {

	public class UILabel : UIWidget {

		public string text;

		// The typed-out part of the text, from 0 to 1.
		public float typingProgress = 1f;
	}
}

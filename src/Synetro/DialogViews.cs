using System.Collections;

namespace Synetro {

	/// <summary>
	/// The common dialogs: a progress note and a message box.
	/// </summary>
	public static class DialogViews {

		public static UIViewManager.UIViewState ShowProgressView(string text) {
			return UIViewManager.Instance.ShowView<ProgressView>(text);
		}

		// The message box has one button, so there is no cancel to offer; callers pass null.
		public static UIViewManager.UIViewState ShowMessageBox(string title, string message, string okText, string cancelText) {
			return UIViewManager.Instance.ShowView<MessageBoxView>(title, message, okText);
		}

		public static void CloseView(UIViewManager.UIViewState state) {
			state.View.Close();
		}

		public static IEnumerator WaitForClosingView(UIViewManager.UIViewState state) {
			return state.WaitForClose();
		}
	}
}

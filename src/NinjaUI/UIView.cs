using UnityEngine;
using Synetro;

namespace NinjaUI {

	/// <summary>
	/// A screen or popup, opened and closed by UIViewManager on a layer of its own. Opening calls
	/// ViewLoad, ViewWillAppear, ViewDidAppear, then ViewGotFocus while it is the top-most view;
	/// closing calls ViewLostFocus, ViewWillDisappear, ViewDidDisappear and ViewUnload, and the view
	/// is destroyed at the end of the frame.
	/// </summary>
	public class UIView : MonoBehaviour {

		// A view that is part of the screen under it (buttons over a map) lets through the taps its
		// own controls don't take; any other view opened over another takes them all.
		[SerializeField] internal bool clickThrough;

		internal UIViewManager.ViewLayer viewLayer;
		bool closing;

		public object ClosingResult { get; private set; }

		public Camera ViewCamera { get { return viewLayer != null ? viewLayer.ViewCamera : null; } }

		public void Close(object result = null) {
			if (closing)
				return;
			closing = true;
			ClosingResult = result;
			UIViewManager.Instance.CloseView(this);
		}

		// A view fills the screen.
		public Vector2 GetElementSize() {
			UIViewManager manager = UIViewManager.Instance;
			return new Vector2(manager.CurrentScreenWidth, manager.CurrentScreenHeight);
		}

		// Overlays (shared bars such as the lives counter) stay open while any view holds them.
		protected T ObtainOverlay<T>() where T : UIView {
			return UIViewManager.Instance.ObtainOverlay<T>();
		}

		protected void ReleaseOverlay<T>() where T : UIView {
			UIViewManager.Instance.ReleaseOverlay<T>();
		}

		protected virtual void ViewLoad(object[] parameters) {
		}

		protected virtual void ViewUnload() {
		}

		protected virtual void ViewWillAppear() {
		}

		protected virtual void ViewDidAppear() {
		}

		protected virtual void ViewWillDisappear() {
		}

		protected virtual void ViewDidDisappear() {
		}

		protected virtual void ViewGotFocus() {
		}

		protected virtual void ViewLostFocus() {
		}

		protected virtual void OnAndroidBackButton() {
		}

		internal void Load(object[] parameters) { ViewLoad(parameters); }
		internal void Unload() { ViewUnload(); }
		internal void WillAppear() { ViewWillAppear(); }
		internal void DidAppear() { ViewDidAppear(); }
		internal void WillDisappear() { ViewWillDisappear(); }
		internal void DidDisappear() { ViewDidDisappear(); }
		internal void GotFocus() { ViewGotFocus(); }
		internal void LostFocus() { ViewLostFocus(); }
		internal void AndroidBackButton() { OnAndroidBackButton(); }
	}
}

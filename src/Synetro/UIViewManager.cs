using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using NinjaUI;

namespace Synetro {

	/// <summary>
	/// Opens and closes the views. Each open view sits on its own layer: a Unity layer number with
	/// its own orthographic camera, higher layers drawn above lower ones. The top-most layer that
	/// holds a view (not an overlay) has the focus.
	/// </summary>
	public class UIViewManager : MonoBehaviour {

		public class UIViewState {
			internal bool closed;

			internal UIViewState(UIView view) {
				View = view;
			}

			public UIView View { get; private set; }

			public object ClosingResult { get; internal set; }

			public IEnumerator WaitForClose() {
				while (!closed)
					yield return null;
			}
		}

		public class ViewLayer {
			internal GameObject root;
			internal bool isOverlay;
			internal int overlayUsers;
			internal UIViewState state;

			public int Layer { get; internal set; }

			public UIView View { get; internal set; }

			public Camera ViewCamera { get; internal set; }

			public UICamera UICamera { get; internal set; }
		}

		const int FirstLayer = 8;
		// Every other Unity layer is left free: the board's mask camera uses the board's layer + 1.
		const int LayerStep = 2;
		const float CameraDistance = 500f;
		const float FadeDuration = 0.3f;

		static UIViewManager instance;

		// Top-most first.
		readonly List<ViewLayer> layers = new List<ViewLayer>();
		UIView focusedView;
		int screenWidth;
		int screenHeight;
		int pendingFadeDowns;
		int pendingFadeUps;
		bool switching;

		public static UIViewManager Instance {
			get {
				if (instance == null) {
					GameObject go = new GameObject("UIViewManager");
					DontDestroyOnLoad(go);
					instance = go.AddComponent<UIViewManager>();
				}
				return instance;
			}
		}

		public event Action OnScreenChanged;

		// The open layers, views and overlays, top-most first.
		public IEnumerable<ViewLayer> LayersTopFirst { get { return layers; } }

		public int CurrentScreenWidth { get { return screenWidth; } }

		public int CurrentScreenHeight { get { return screenHeight; } }

		// Height over width: 1 or more is portrait.
		public float CurrentAspectRatio { get { return (float)screenHeight / screenWidth; } }

		// 0 shows the views, 1 covers them with FrontFillColor.
		public float FrontFill { get; set; }

		public Color FrontFillColor { get; set; }

		public ViewLayer TopLayer {
			get {
				foreach (ViewLayer layer in layers) {
					if (!layer.isOverlay)
						return layer;
				}
				return null;
			}
		}

		void Awake() {
			screenWidth = Screen.width;
			screenHeight = Screen.height;
			FrontFillColor = Color.black;
		}

		void Update() {
			if (Screen.width != screenWidth || Screen.height != screenHeight) {
				screenWidth = Screen.width;
				screenHeight = Screen.height;
				foreach (ViewLayer layer in layers)
					layer.ViewCamera.orthographicSize = screenHeight * 0.5f;
				if (OnScreenChanged != null)
					OnScreenChanged();
			}
			if (Input.GetKeyDown(KeyCode.Escape) && focusedView != null)
				focusedView.AndroidBackButton();
		}

		public UIViewState ShowView<T>(params object[] parameters) where T : UIView {
			return Open<T>(parameters, false).state;
		}

		/// <summary>
		/// Covers the screen, closes every view, opens T behind the cover and uncovers it again.
		/// A switch asked for while another runs waits for it.
		/// </summary>
		public void FadeAndSwitchView<T>(params object[] parameters) where T : UIView {
			pendingFadeDowns++;
			pendingFadeUps++;
			StartCoroutine(FadeAndSwitch<T>(parameters));
		}

		// The views have no appear animation of their own here, so this switches as FadeAndSwitchView does.
		public void FadeAndSwitchViewWithAnimation<T>(params object[] parameters) where T : UIView {
			FadeAndSwitchView<T>(parameters);
		}

		// Ends once the screen is covered and the new view is open.
		public IEnumerator WaitForFadeDown() {
			while (pendingFadeDowns > 0)
				yield return null;
		}

		// Ends once the screen is uncovered again.
		public IEnumerator WaitForFadeUp() {
			while (pendingFadeUps > 0)
				yield return null;
		}

		// The callers pass 0 as the last argument; nothing in them shows what another value would do.
		public IEnumerator FadeCameraFrontFill(float target, float delay, int unused) {
			for (float t = 0f; t < delay; t += Time.unscaledDeltaTime)
				yield return null;
			yield return FadeFrontFill(target);
		}

		public T FindView<T>() where T : UIView {
			foreach (ViewLayer layer in layers) {
				if (!layer.isOverlay && layer.View is T)
					return (T)layer.View;
			}
			return null;
		}

		public T FindOverlay<T>() where T : UIView {
			foreach (ViewLayer layer in layers) {
				if (layer.isOverlay && layer.View is T)
					return (T)layer.View;
			}
			return null;
		}

		public void CloseAll(UIView except = null) {
			foreach (ViewLayer layer in layers.ToArray()) {
				if (!layer.isOverlay && layer.View != except)
					layer.View.Close();
			}
		}

		public ViewLayer GetViewLayerWithView(UIView view) {
			foreach (ViewLayer layer in layers) {
				if (layer.View == view)
					return layer;
			}
			return null;
		}

		public UICamera FindCameraFromObjectLayer(int objectLayer) {
			foreach (ViewLayer layer in layers) {
				if (layer.Layer == objectLayer)
					return layer.UICamera;
			}
			return null;
		}

		public Camera FindTopMostCameraWithViews() {
			ViewLayer top = TopLayer;
			return top != null ? top.ViewCamera : null;
		}

		// The camera of the top-most layer; every layer camera maps the screen to the same world points.
		public Camera GetCamera() {
			return layers.Count > 0 ? layers[0].ViewCamera : null;
		}

		internal T ObtainOverlay<T>() where T : UIView {
			foreach (ViewLayer layer in layers) {
				if (layer.isOverlay && layer.View is T) {
					layer.overlayUsers++;
					return (T)layer.View;
				}
			}
			ViewLayer opened = Open<T>(new object[0], true);
			opened.overlayUsers = 1;
			return (T)opened.View;
		}

		internal void ReleaseOverlay<T>() where T : UIView {
			foreach (ViewLayer layer in layers) {
				if (layer.isOverlay && layer.View is T) {
					if (--layer.overlayUsers == 0)
						layer.View.Close();
					return;
				}
			}
		}

		int opening;
		// Views and parts whose handler buttons wait until the opening views have wired theirs.
		readonly List<MonoBehaviour> unwired = new List<MonoBehaviour>();

		ViewLayer Open<T>(object[] parameters, bool overlay) where T : UIView {
			int layerNumber = layers.Count > 0 ? layers[0].Layer + LayerStep : FirstLayer;

			GameObject root = new GameObject("ViewLayer " + typeof(T).Name);
			root.transform.SetParent(transform, false);

			GameObject cameraObject = new GameObject("ViewCamera");
			cameraObject.transform.SetParent(root.transform, false);
			cameraObject.transform.localPosition = new Vector3(0f, 0f, -CameraDistance);
			Camera viewCamera = cameraObject.AddComponent<Camera>();
			viewCamera.orthographic = true;
			viewCamera.orthographicSize = screenHeight * 0.5f;
			viewCamera.cullingMask = 1 << layerNumber;
			viewCamera.depth = layerNumber;
			UICamera uiCamera = cameraObject.AddComponent<UICamera>();

			T view = Instantiate(Resources.Load<T>(typeof(T).Name), root.transform);
			if (!overlay && !view.clickThrough && TopLayer != null)
				AddBackground(view);
			root.SetLayerRecursively(layerNumber);

			ViewLayer layer = new ViewLayer();
			layer.root = root;
			layer.isOverlay = overlay;
			layer.Layer = layerNumber;
			layer.View = view;
			layer.ViewCamera = viewCamera;
			layer.UICamera = uiCamera;
			layer.state = new UIViewState(view);
			view.viewLayer = layer;
			layers.Insert(0, layer);

			// A view that opens an overlay while it appears gets the focus once it has appeared.
			opening++;
			AddHandlerButtons(view);
			view.Load(parameters ?? new object[0]);
			view.WillAppear();
			view.DidAppear();
			if (--opening == 0) {
				unwired.ForEach(AddHandlerButtons);
				unwired.Clear();
				RefreshFocus();
			}
			return layer;
		}

		internal void CloseView(UIView view) {
			ViewLayer layer = view.viewLayer;
			layers.Remove(layer);
			layer.UICamera.enabled = false;
			if (focusedView == view) {
				focusedView = null;
				view.LostFocus();
			}
			view.WillDisappear();
			view.DidDisappear();
			view.Unload();
			Destroy(layer.root);
			layer.state.ClosingResult = view.ClosingResult;
			layer.state.closed = true;
			RefreshFocus();
		}

		void RefreshFocus() {
			ViewLayer top = TopLayer;
			UIView topView = top != null ? top.View : null;
			if (topView == focusedView)
				return;
			UIView previous = focusedView;
			focusedView = topView;
			if (previous != null)
				previous.LostFocus();
			if (topView != null)
				topView.GotFocus();
		}

		// A full-screen collider behind the view's controls, as a popup's background has: it takes
		// the taps that they don't, so that nothing under the view gets them. A square of the
		// screen's longer side covers the screen in either orientation.
		void AddBackground(UIView view) {
			GameObject background = new GameObject("Background");
			background.transform.SetParent(view.transform, false);
			background.transform.localPosition = new Vector3(0f, 0f, CameraDistance);
			float side = Mathf.Max(screenWidth, screenHeight);
			background.AddComponent<BoxCollider>().size = new Vector3(side, side, 0f);
		}

		/// <summary>
		/// Wires to a view (or a part of a view) the buttons of its prefab data that name one of its
		/// handlers (a method taking one UIEvent) and leave the receiver blank, and gives it a button
		/// for each handler that no button in it targets yet, as its prefab would: that one has no
		/// collider, and only the host's click presses it. While views open, this waits until they have
		/// appeared and wired their own buttons.
		/// </summary>
		internal static void AddHandlerButtons(MonoBehaviour view) {
			if (Instance.opening > 0) {
				Instance.unwired.Add(view);
				return;
			}
			List<MethodInfo> handlers = new List<MethodInfo>();
			for (Type type = view.GetType(); type != typeof(UIView) && type != typeof(MonoBehaviour); type = type.BaseType) {
				foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					ParameterInfo[] parameters = method.GetParameters();
					if (parameters.Length == 1 && parameters[0].ParameterType == typeof(UIEvent))
						handlers.Add(method);
				}
			}
			foreach (UIButton button in view.GetComponentsInChildren<UIButton>(true)) {
				if ((button.receiver == null || button.receiver.GetComponent<MonoBehaviour>() == null) && handlers.Exists(m => m.Name == button.methodName))
					button.receiver = view.gameObject;
			}
			HashSet<string> wired = new HashSet<string>();
			foreach (UIButton button in view.GetComponentsInChildren<UIButton>(true)) {
				if (button.receiver == view.gameObject)
					wired.Add(button.methodName);
			}
			foreach (MethodInfo method in handlers) {
				if (wired.Add(method.Name)) {
					GameObject go = new GameObject(method.Name);
					go.transform.SetParent(view.transform, false);
					UIButton button = go.AddComponent<UIButton>();
					button.receiver = view.gameObject;
					button.methodName = method.Name;
				}
			}
		}

		IEnumerator FadeAndSwitch<T>(object[] parameters) where T : UIView {
			while (switching)
				yield return null;
			switching = true;
			yield return FadeFrontFill(1f);
			CloseAll();
			ShowView<T>(parameters);
			pendingFadeDowns--;
			yield return FadeFrontFill(0f);
			pendingFadeUps--;
			switching = false;
		}

		IEnumerator FadeFrontFill(float target) {
			float start = FrontFill;
			for (float t = 0f; t < FadeDuration; t += Time.unscaledDeltaTime) {
				FrontFill = Mathf.Lerp(start, target, t / FadeDuration);
				yield return null;
			}
			FrontFill = target;
		}
	}
}

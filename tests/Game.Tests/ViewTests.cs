/*
 * Tests UIViewManager and UIView with small views of its own. It checks that ShowView parameters
 * reach ViewLoad, that a button click closes a view with a result that WaitForClose and
 * ClosingResult report, and that FindView matches a base class. It also checks that a view opened
 * on top takes the touches aimed at the one below until it closes. The host is stepped by hand
 * with EngineHost.Frame and Input.SetPointer.
 */
using System.Collections;
using System.Collections.Generic;
using NinjaUI;
using Synetro;
using UnityEngine;
using Xunit;

public class ViewTests : EngineTest
{
	class ResultView : UIView
	{
		public object[] loaded;

		/// <summary>
		/// Stores the parameters ShowView received, so the test can compare them.
		/// </summary>
		protected override void ViewLoad(object[] parameters)
		{
			loaded = parameters;
		}

		/// <summary>
		/// Found by name: the test sends OnClick to a child object called DoneClicked, and Close(7)
		/// becomes the state's ClosingResult.
		/// </summary>
		void DoneClicked(UIEvent e)
		{
			Close(7);
		}
	}

	class BaseView : UIView
	{
	}

	class DerivedView : BaseView
	{
	}

	class PlainView : UIView
	{
	}

	class PressRecorder : MonoBehaviour
	{
		public readonly List<bool> presses = new List<bool>();
		public int clicks;

		void OnPress(bool down)
		{
			presses.Add(down);
		}

		void OnClick()
		{
			clicks++;
		}
	}

	[Fact]
	public void ShownViewGetsItsParametersAndClosesWithResult()
	{
		UIViewManager.UIViewState state = UIViewManager.Instance.ShowView<ResultView>("level", 3);
		ResultView view = (ResultView)state.View;
		Assert.Equal(new object[] { "level", 3 }, view.loaded);

		IEnumerator wait = state.WaitForClose();
		// The first MoveNext returns true while the view is still open.
		Assert.True(wait.MoveNext());
		// The host's click: the handler's button gets OnClick.
		view.transform.Find("DoneClicked").gameObject.SendMessage("OnClick");
		EngineHost.Frame();

		Assert.False(wait.MoveNext());
		Assert.Equal(7, state.ClosingResult);
		// Unity's == treats a destroyed object as null, which a plain null check would not.
		Assert.True(view == null);
		Assert.Null(UIViewManager.Instance.FindView<ResultView>());
	}

	[Fact]
	public void FindViewMatchesBaseClass()
	{
		UIViewManager.Instance.ShowView<DerivedView>();
		UIViewManager.Instance.ShowView<PlainView>();

		// PlainView does not derive from BaseView, so the only match is the DerivedView.
		Assert.IsType<DerivedView>(UIViewManager.Instance.FindView<BaseView>());
	}

	[Fact]
	public void AViewOpenedOverAnotherTakesTheTouchesOverIt()
	{
		UIView view = UIViewManager.Instance.ShowView<PlainView>().View;
		GameObject pad = new GameObject("Pad");
		pad.transform.SetParent(view.transform, false);
		// On the view's own layer with a 100-by-100 collider at the centre, so the centre touch
		// can reach the pad.
		pad.layer = view.gameObject.layer;
		pad.AddComponent<BoxCollider>().size = new Vector3(100f, 100f, 1f);
		PressRecorder recorder = pad.AddComponent<PressRecorder>();
		UIView above = UIViewManager.Instance.ShowView<BaseView>().View;

		TouchCentre();
		Assert.Empty(recorder.presses);
		above.Close();
		EngineHost.Frame();
		TouchCentre();

		// Only the touch after the top view closes reaches the pad: one press down, one up and one
		// click.
		Assert.Equal(new[] { true, false }, recorder.presses);
		Assert.Equal(1, recorder.clicks);
	}

	static void TouchCentre()
	{
		// Presses and releases at the screen centre, with a frame after each, so the press and
		// click messages are sent.
		Vector3 center = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);
		Input.SetPointer(center, true);
		EngineHost.Frame();
		Input.SetPointer(center, false);
		EngineHost.Frame();
	}
}

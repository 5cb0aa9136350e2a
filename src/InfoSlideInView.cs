/*
 * Shows a message panel that slides in from below the view and then out past the top while the
 * background fades in parallel, then closes the view.
 */
using System.Collections;
using UnityEngine;

public class InfoSlideInView : UIView
{
	public Transform slideIn;
	public UILabel label;
	public AnimationCurve travelCurve;
	public AnimationCurve travelCurveOut;
	public UISprite background;
	public AnimationCurve backgroundCurve;

	protected override void ViewLoad(params object[] parameters)
	{
		label.text = parameters[0].ToString();
	}

	protected override void ViewWillAppear()
	{
		// Hidden until Animate starts, so it is not shown at rest before sliding.
		slideIn.gameObject.SetActive(false);
	}

	protected override void ViewDidAppear()
	{
		FiberCtrl.Pool.Run(FiberHelper.RunParallel(
			Animate(),
			FiberAnimation.Animate(2.2f, backgroundCurve, t => {background.Alpha = t;}, false)
		), false);
	}

	Vector3 GetPositionOutsideView()
	{
		// The panel's centre sits just below the bottom edge: a 400-tall view and 100-tall panel
		// give y = -250.
		return new Vector3(0, -GetElementSize().y * 0.5f - slideIn.GetElementSize().y * 0.5f, 0);
	}

	IEnumerator Animate()
	{
		slideIn.gameObject.SetActive(true);

		yield return FiberAnimation.MoveLocalTransform(slideIn, GetPositionOutsideView(), Vector3.zero, travelCurve, 0.4f);
		
		yield return FiberHelper.Wait(1.5f, FiberHelper.WaitFlag.StopOnMouseDown);
		// Negating the start point sends the panel just past the top edge, e.g. y = +250.
		yield return FiberAnimation.MoveLocalTransform(slideIn, Vector3.zero, -GetPositionOutsideView(), travelCurveOut, 0.3f);
		Close(0);
	}
}

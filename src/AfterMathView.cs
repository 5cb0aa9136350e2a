/*
 * Plays a short animation and then closes itself. ViewWillAppear hides the sliding panel until
 * ViewDidAppear starts Animate on the fiber pool. Animate runs two parallel phases in turn: first
 * it scales the panel in, shakes both labels and fades the vignette up, then it moves the panel
 * out and fades the vignette down.
 */
using System.Collections;
using Synetro;
using UnityEngine;

public class AfterMathView : UIView {

	public Transform slideIn;
	public Transform label1;
	public Transform label2;
	public AnimationCurve inCurve;
	public AnimationCurve outCurve;
	public AnimationCurve alphaCurve;

	public UIWidget vignette;

	protected override void ViewWillAppear() {
		slideIn.gameObject.SetActive(false);
	}

	protected override void ViewDidAppear() {
		FiberCtrl.Pool.Run(Animate(), false);
	}

	private Vector3 GetPositionOutsideView() {
		// Half the view height plus half the panel height, negated. A 1000-high view and a
		// 200-high panel give y = -600.
		return new Vector3(0, -this.GetElementSize().y * 0.5f - slideIn.GetElementSize().y * 0.5f, 0);
	}

	private IEnumerator Animate() {

		var duration = 1.3f;

		slideIn.gameObject.SetActive(true);
		SoundDatabase.Instance.bonusBuzz.Play();

		yield return FiberHelper.RunParallel(

			FiberAnimation.ScaleTransform(slideIn, Vector3.zero, Vector3.one, inCurve),
			FiberAnimation.ShakeLocalPosition(label1, label1.localPosition, null, duration, 7, 110),
			FiberAnimation.ShakeLocalPosition(label2, label2.localPosition, null, duration, 7, 90),
			FiberAnimation.Animate(0, alphaCurve, (t) => {
				vignette.Alpha = t;
			})

		);

		yield return FiberHelper.RunParallel(

			FiberAnimation.MoveLocalTransform(slideIn, Vector3.zero, -GetPositionOutsideView(), outCurve),
			FiberAnimation.Animate(0, alphaCurve, (t) => {
				vignette.Alpha = 1 - t;
			})

		);

		Close(0);
	}
}

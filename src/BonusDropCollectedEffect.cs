/*
 * Shows a collected bonus drop. A colored present flies from a start point into a map button that
 * slides in, the button's counter ticks up, and the button slides back out. A static flag shared
 * by every instance blocks a second run while one is playing, and an exit callback clears it. The
 * animation runs as a manually stepped sub-fiber that this coroutine advances once per frame.
 */
using Fibers;
using System;
using System.Collections;
using UnityEngine;

public class BonusDropCollectedEffect : SpawnedEffect
{
	[SerializeField]
	private UISprite present;

	[SerializeField]
	private AnimationCurve presentMoveCurve;

	[SerializeField]
	private AnimationCurve presentScaleCurve;

	[SerializeField]
	private Transform presentCollectTarget;

	[SerializeField]
	private Transform sourceMapButton;

	[SerializeField]
	private Transform destMapButton;

	[SerializeField]
	private UIInstantiator mapButton;

	/// <summary>
	/// Shared by all instances, so only one collect animation plays at a time and later calls
	/// return at once.
	/// </summary>
	private static bool isShowing;

	private UILabel counter;

	protected override IEnumerator AnimationLogic(params object[] parameters)
	{
		if (BonusDropCollectedEffect.isShowing)
		{
			yield break;
		}
		BonusDropCollectedEffect.isShowing = true;
		this.counter = this.mapButton.GetInstance<BonusDropMapButton>().label;
		Fiber.OnExit doOnExit = new Fiber.OnExit(delegate
		{
			BonusDropCollectedEffect.isShowing = false;
		});
		yield return doOnExit;
		MatchFlag color = (MatchFlag)parameters[0];
		// parameters[0] must be a MatchFlag; parameters[1] is an optional Vector3 start point, and
		// the effect's own position is used without it.
		Vector3 presentStartPosition = (parameters.Length <= 1) ? base.transform.position : ((Vector3)parameters[1]);
		SingletonAsset<SoundDatabase>.Instance.bonusDropCollectEffect.Play();
		this.present.SpriteName = "present_" + color.ToString().ToLower();
		// Only x and y come from the start point; z stays at the present's depth.
		presentStartPosition.z = this.present.transform.position.z;
		this.present.gameObject.SetActive(true);
		yield return null;
		// Shows one fewer than the real count until the present lands, e.g. 3 of 5 collected reads
		// "2/5" here and "3/5" in the step after the flight.
		this.counter.text = string.Format("{0}/{1}", Singleton<BonusDropManager>.Instance.DropsCollected - 1, Singleton<BonusDropManager>.Instance.DropsRequiredForPrize);
		Fiber fiber = new Fiber(FiberHelper.RunSerial(new IEnumerator[]
		{
			FiberHelper.RunParallel(new IEnumerator[]
			{
				FiberAnimation.MoveTransform(this.present.transform, presentStartPosition, this.presentCollectTarget.position, this.presentMoveCurve, 0f),
				FiberAnimation.ScaleTransform(this.present.transform, Vector3.zero, Vector3.one, this.presentScaleCurve, 0f),
				FiberAnimation.MoveTransform(this.mapButton.transform, this.sourceMapButton.position, this.destMapButton.position, AnimationCurve.EaseInOut(0f, 0f, 1f, 1f), 0.3f)
			}),
			FiberHelper.RunDelayed(0f, delegate
			{
				this.counter.text = string.Format("{0}/{1}", Singleton<BonusDropManager>.Instance.DropsCollected, Singleton<BonusDropManager>.Instance.DropsRequiredForPrize);
				this.present.gameObject.SetActive(false);
			}),
			FiberHelper.Wait(0.5f, FiberHelper.WaitFlag.None),
			FiberAnimation.MoveTransform(this.mapButton.transform, this.destMapButton.position, this.sourceMapButton.position, AnimationCurve.EaseInOut(0f, 0f, 1f, 1f), 0.3f)
		}), FiberBucket.Manual);
		while (fiber.Step())
		{
			yield return null;
		}
		while (fiber.Step())
		{
		}
		yield return null;
		yield break;
	}
}

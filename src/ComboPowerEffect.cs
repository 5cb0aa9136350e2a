/*
 * Plays a combo power. The given pieces fly together and merge into a target area over a fading-in
 * background, vanish in a particle burst, and then a bee pivot holding a loaded image either runs
 * caller-supplied logic or flies to a target position. Pieces are moved onto the effect's layer
 * with their ZSorter disabled, and an exit callback re-enables the sorters. The loaded image
 * instance is destroyed after the final phase.
 */
using Fibers;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ComboPowerEffect : SpawnedEffect
{
	[SerializeField]
	private UIElement pieceTargetArea;

	[SerializeField]
	private UIWidget twirlBackground;

	[SerializeField]
	private ParticleSystem particleSystem;

	[SerializeField]
	private Transform beePivot;

	[SerializeField]
	private ComboEffectSettings effectSettings;

	[SerializeField]
	private Transform imagePivot;

	/// <summary>
	/// Input bundle passed as parameters[0]; imagePath is a Resources path, customLogic receives
	/// the image instance and replaces the default bee flight, and imageParameter goes to a
	/// ComboPowerImage on that instance if it has one.
	/// </summary>
	public class Parameters
	{
		public List<Piece> pieces;

		public Vector3 targetPosition;

		public string imagePath;

		public Func<GameObject, IEnumerator> customLogic;

		public object imageParameter;
	}

	protected override IEnumerator AnimationLogic(params object[] parameters)
	{
		// Puts the bee pivot back at its local origin and unit scale, hidden until the pieces have
		// merged.
		this.beePivot.transform.localPosition = Vector3.zero;
		this.beePivot.transform.localScale = Vector3.one;
		this.beePivot.gameObject.SetActive(false);
		ComboPowerEffect.Parameters p = parameters[0] as ComboPowerEffect.Parameters;
		GameObject imagePrefab = Resources.Load<GameObject>(p.imagePath);
		GameObject imageInstance = UnityEngine.Object.Instantiate<GameObject>(imagePrefab);
		imageInstance.transform.SetParent(this.imagePivot, false);
		imageInstance.transform.localPosition = Vector3.zero;
		imageInstance.transform.localScale = Vector3.one;
		imageInstance.SetLayerRecursively(base.gameObject.layer);
		foreach (Piece piece in p.pieces)
		{
			piece.gameObject.SetLayerRecursively(base.gameObject.layer);
			piece.ZSorter().enabled = false;
			Vector3 pos = piece.transform.position;
			// Pieces keep their x and y but take the target area's depth.
			pos.z = this.pieceTargetArea.transform.position.z;
			piece.transform.position = pos;
		}
		Fiber.OnExit doOnExit = new Fiber.OnExit(delegate
		{
			foreach (Piece piece in p.pieces)
			{
				piece.ZSorter().enabled = true;
			}
		});
		yield return doOnExit;
		Vector3 center = default(Vector3);
		foreach (Piece piece in p.pieces)
		{
			center += piece.transform.position;
		}
		// Average of the piece positions, e.g. pieces at x = 0 and x = 4 give a center x of 2.
		center *= 1f / p.pieces.Count;
		List<IEnumerator> parallelPiecesAnimations = new List<IEnumerator>();
		foreach (Piece piece in p.pieces)
		{
			parallelPiecesAnimations.Add(this.MoveToCenter(piece, piece.transform.position - center, this.effectSettings.pieceFlyToCenterDuration));
		}
		parallelPiecesAnimations.Add(FiberAnimation.Animate(this.effectSettings.pieceFlyToCenterDuration, this.effectSettings.twirlBackgroundAlphaCurve, delegate(float t)
		{
			this.twirlBackground.Alpha = t;
		}, false));
		yield return FiberHelper.RunParallel(parallelPiecesAnimations);
		parallelPiecesAnimations.Clear();
		foreach (Piece piece in p.pieces)
		{
			piece.gameObject.SetActive(false);
		}
		this.particleSystem.Play();
		yield return FiberHelper.Wait(0.05f, FiberHelper.WaitFlag.None);
		this.beePivot.gameObject.SetActive(true);
		if (p.customLogic != null)
		{
			yield return p.customLogic(imageInstance);
		}
		else
		{
			Vector3 sourcePosition = this.beePivot.transform.position;
			Vector3 targetPosition = p.targetPosition;
			targetPosition.z = sourcePosition.z;
			ComboPowerImage cpi = imageInstance.GetComponent<ComboPowerImage>();
			// Three parallel animations by default, plus a fourth when the image carries a
			// ComboPowerImage.
			IEnumerator[] animations = new IEnumerator[(cpi == null) ? 3 : 4];
			animations[0] = FiberAnimation.ScaleTransform(this.beePivot, Vector3.zero, Vector3.one, this.effectSettings.beeScaleToBoardCurve, this.effectSettings.beeMoveToBoardDuration);
			animations[1] = FiberAnimation.MoveTransform(this.beePivot, sourcePosition, targetPosition, this.effectSettings.beeMoveToBoardCurve, this.effectSettings.beeMoveToBoardDuration);
			animations[2] = FiberAnimation.Animate(this.effectSettings.beeMoveToBoardDuration, this.effectSettings.backgroundFadeOutCurve, delegate(float t)
			{
				this.twirlBackground.Alpha = t;
			}, false);
			if (cpi != null)
			{
				animations[3] = cpi.AnimationLogic(p.imageParameter);
			}
			yield return FiberHelper.RunParallel(animations);
		}
		UnityEngine.Object.Destroy(imageInstance);
		yield break;
	}

	private IEnumerator MoveToCenter(Piece piece, Vector3 offset, float duration)
	{
		// offset is the piece's position minus the group center, so sourcePosition is that center
		// and every piece follows the same path.
		Vector3 sourcePosition = piece.transform.position - offset;
		Vector3 targetPosition = this.pieceTargetArea.transform.position;
		yield return FiberAnimation.Animate(duration, delegate(float t)
		{
			float merge = this.effectSettings.pieceMoveMergeCurve.Evaluate(t);
			float scale = this.effectSettings.pieceScaleCurve.Evaluate(t);
			// Each piece sits at the shared path point plus its offset scaled by scale times
			// merge; e.g. with merge and scale at 1 and the fly curve at 0 it is at its starting
			// spot, and as either falls toward 0 it collapses onto the path. LerpUnclamped lets
			// the fly curve overshoot past 0 or 1.
			piece.transform.position = Vector3.LerpUnclamped(sourcePosition, targetPosition, this.effectSettings.pieceFlyCurve.Evaluate(t)) + offset * scale * merge;
			piece.transform.localScale = Vector3.one * scale;
		});
		yield break;
	}
}

/*
 * Turns pieces of the magic piece's colour into copies of a power piece. Logic picks the
 * PowerMagic among the top two pieces and gathers targets: the combo cells, then every other board
 * cell whose piece matches its ColorToClear and is not a ColoredBlocker. It then plays the combo
 * image with AnimateRays as custom logic and marks each target for hits. Logic sets targets and
 * magicPiece before AnimateRays reads them; subclasses supply the piece type, image and sound.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class WizardCloningCombo : PowerCombo
{
	private readonly PieceId typeToSpawn;
	private readonly string visualImage;
	private List<Hex> targets;
	private PowerMagic magicPiece;

	protected WizardCloningCombo(PieceId typeToSpawn, string visualImage)
	{
		this.typeToSpawn = typeToSpawn;
		this.visualImage = visualImage;
	}

	protected override IEnumerator DoMergeAnimation(Hex origin)
	{
		// no merge animation during magic comnbo
		yield break;
	}

	public override IEnumerator Logic(Hex origin, ResolveState resolver)
	{
		this.PlaySound();
		this.magicPiece = this.PieceA is PowerMagic ? this.PieceA as PowerMagic : this.PieceB as PowerMagic;

		var colorToReplace = this.magicPiece.ColorToClear;

		this.targets = new List<Hex>();
		// Combo cells go first and so get the earliest hit delays below.
		this.targets.AddRange(CellsInCombo);
		foreach (var cell in GameBoard.Instance.boardCells)
		{
			if (cell.piece != null
				&& !PiecesInCombo.Contains(cell.piece)
				&& cell.piece.MatchFlag == colorToReplace
				&& !(cell.piece is ColoredBlocker))
			{
				this.targets.Add(cell);
			}
		}

		yield return this.AnimateComboEffect(this.visualImage, origin, this.AnimateRays);
		var delay = 0f;
		// Hits are 0.2 seconds apart, so the fourth target is hit at 0.6 seconds; each gets a
		// piece hit with HitCause.None and a cell hit with HitCause.Power.
		foreach (var target in this.targets)
		{
			resolver.MarkHitOnPiece(target.piece, HitCause.None, delay);
			resolver.MarkHit(target, HitCause.Power, delay);
			delay += 0.2f;
		}
	}

	protected abstract void PlaySound();

	/// <summary>
	/// Tints the image to the magic colour, grows it 1.2 times over 0.6 seconds, then sends one ray
	/// per target in parallel from the scepter.
	/// </summary>
	private IEnumerator AnimateRays(GameObject comboImage)
	{
		// get the GUI item
		var info = comboImage.GetComponent<QueenImageInfo>();
		info.SetQueenColor(this.magicPiece.ColorToClear);

		yield return FiberAnimation.ScaleTransform(comboImage.transform, comboImage.transform.localScale, comboImage.transform.localScale * 1.2f,
			AnimationCurve.EaseInOut(0f, 0f, 1, 1), 0.6f);

		var anims = new IEnumerator[this.targets.Count];
		for (var i = 0; i < this.targets.Count; i++)
		{
			anims[i] = this.AnimateRay(this.targets[i], info.scepterTransform.position, comboImage.layer);
		}

		yield return FiberHelper.RunParallel(anims);
	}

	private IEnumerator AnimateRay(Hex target, Vector3 scepterPosition, int layer)
	{
		// offset for effect spread a little bit
		var delayOffset = UnityEngine.Random.value * 0.1f; // 0-0.1 secs slower

		EffectPool.Instance.SpawnEffect(
			"QueenRayEffect",
			scepterPosition,
			layer,
			new QueenRayEffect.Parameters()
			{
				startWorldPosition = scepterPosition,
				targetWorldPosition = target.WorldPosition,
				rayAppearDuration = 0.4f + delayOffset,
				rayFireDuration = 0.8f,
				rayDisappearDuration = 0.2f
			});
		yield return FiberHelper.Wait(0.4f);

		// custom logic: affect or delete the target piece
		var piece = target.piece;
		// A present piece shakes and is cleared through the turn logic; an empty target waits the
		// same 0.8 seconds plus offset, so both paths take equally long.
		if (piece != null)
		{
			// shake it
			yield return FiberAnimation.ShakeLocalPosition(piece.transform, piece.transform.localPosition, null, 0.8f + delayOffset, 7f, 200f, UnityEngine.Random.value * 1000f);
			GameBoard.Instance.LevelSession.TurnLogic.ClearPiece(piece);
		}
		else
		{
			yield return FiberHelper.Wait(0.8f + delayOffset);
		}
		// destroy the piece
		GameBoard.Instance.DespawnPieceAt(target);

		SingletonAsset<SoundDatabase>.Instance.queenComboSpawnPiece.Play();

		// create a new piece in its place - bomb or rocket :)
		var newPiece = GameBoard.Instance.SpawnPieceAt(target, this.typeToSpawn);
		EffectPool.Instance.SpawnEffect("BlastEffect", target.WorldPosition, layer);

		// copy directions if rotatable
		if (newPiece.IsRotatable)
		{
			// take direction from combo piece
			var pieceIndex = this.CellsInCombo.IndexOf(target);
			if (pieceIndex == -1)
			{
				// not copied directly - take any of them randomly
				var lottery = new Lottery<Direction>();
				lottery.Add(1, Direction.Up);
				lottery.Add(1, Direction.UpLeft);
				lottery.Add(1, Direction.UpRight);
				newPiece.Direction = lottery.PickRandomItem();
			}
			else
			{
				// copy the direction from the exact power piece
				newPiece.Direction = this.PiecesInCombo[pieceIndex].Direction;
			}
		}
	}
}

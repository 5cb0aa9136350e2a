/*
 * Turns each remaining move into a rocket power piece on a random shuffleable cell, one fiber per
 * cell, and activates each new piece as soon as it is placed. Fibers spawn and scale in their
 * pieces in parallel. The manipulatingBoard flag lets only one fiber at a time replace the old
 * piece, activate the rocket and wait for drops to settle.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AftermathOneAtATime : AfterMathBase
{
	/// <summary>
	/// Accumulates per spawn and is never reset.
	/// </summary>
	float pitch = 0f;

	/// <summary>
	/// Held by one fiber from the despawn until drops settle, while the others poll each frame. No
	/// yield lies between the check and the set, so only one fiber passes at a time.
	/// </summary>
	bool manipulatingBoard;

	override protected IEnumerator Logic(LevelSession session)
	{

	    int movesLeft = session.MovesLeft;
		var pieceId = PieceId.Create<PowerRocket>();

	    List<Hex> candidates = new List<Hex>(session.Board.FindCells(cell => cell.MainPieceCanBeShuffled()));
	    candidates.Shuffle();

	    var fiberRunner = new FiberRunner();
        var interval = SingletonAsset<ResolverSettings>.Instance.aftermathOneAtATime.aftermathSpawnInterval;

        bool isFirstBee = true;

        while (movesLeft > 0 && candidates.Count > 0)
        {                
            var cell = candidates[0];

            candidates.RemoveAt(0);

            pitch += 0.1f;
	        
            movesLeft--;

	        // Checked on every spawn, not once before the loop.
	        if (!ScoreBar.PlankVisible)
	        {
	            fiberRunner.Run(ScoreBar.AnimatePlankIn(), false);
                SingletonAsset<SoundDatabase>.Instance.aftermathDeployPlank.Play();
            }

	        fiberRunner.Run(AnimateAndResolve(cell, session, pieceId, isFirstBee), false);

            if (isFirstBee)
            {
                yield return FiberHelper.Wait(SingletonAsset<ResolverSettings>.Instance.aftermathOneAtATime.aftermathWaitAfterFirstBee);
            }

            yield return FiberHelper.Wait(interval);

            isFirstBee = false;

            Time.timeScale = SingletonAsset<ResolverSettings>.Instance.aftermathOneAtATime.aftermathFastBeeTimeScale;
        }

        while(!fiberRunner.IsDone())
        {
            yield return null;
        }

    }

    IEnumerator AnimateAndResolve(Hex cell, LevelSession session,PieceId pieceId, bool first)
	{

        yield return AnimateMoveConversion(cell, session, first);

	    Piece newPowerPiece = session.Board.SpawnPiece(pieceId);
	    if (newPowerPiece.IsRotatable)
	    {
	        var lottery = new Lottery<Direction>();
	        lottery.Add(1f, Direction.Up);
	        lottery.Add(1f, Direction.UpLeft);
	        lottery.Add(1f, Direction.UpRight);
	        newPowerPiece.Direction = lottery.PickRandomItem();
        }

	    // Uses the overload taking the cell, since Cell is not assigned yet.
	    session.Board.AlignPieceToTile(newPowerPiece, cell);

        yield return newPowerPiece.transform.ScaleTransform(new Vector3(1f, 0.1f, 1f), Vector3.one, SingletonAsset<CurvesDatabase>.Instance.wobblyScaleIn, 0.05f);

	    // Waits for any other fiber's board work to end.
	    while (manipulatingBoard)
	    {
	        yield return null;
	    }

	    manipulatingBoard = true;
	    session.Board.DespawnPieceAt(cell);

	    newPowerPiece.Cell = cell;
	    session.Board.AlignPieceToTile(newPowerPiece);

	    newPowerPiece.ZSorter().layer = ZLayer.BoardPiece;

	    // ActivatePowerPiecesInParallel takes a list, so the single piece is wrapped in one.
	    List<PowerPiece> powerPieces = new List<PowerPiece>() { newPowerPiece as PowerPiece };

        yield return ActivatePowerPiecesInParallel(session, powerPieces);

        // Releasing the flag only after drops finish lets the next fiber see a settled board.
        while (DropLogic.IsDropping)
	    {
	        yield return null;
	    }

	    manipulatingBoard = false;

    }

}

/*
 * Turns each remaining move into a rocket power piece on a random shuffleable cell. Every
 * conversion starts as its own fiber, so the conversions overlap, and ActivateRemainingPowerBees
 * is called at the end. Logic paces the launches and switches Time.timeScale to a fast value after
 * the first one. It then waits for all fibers and restores the scale before activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AftermathAllAtOnce : AfterMathBase
{

	override protected IEnumerator Logic(LevelSession session)
	{
   
	    int movesLeft = session.MovesLeft;
	    
	    List<Hex> candidates = new List<Hex>(session.Board.FindCells(cell => cell.MainPieceCanBeShuffled()));
	    candidates.Shuffle();

	    var fiberRunner = new FiberRunner();
	    var maxInterval = SingletonAsset<ResolverSettings>.Instance.aftermathAllAtOnce.aftermathSpawnInterval;
	    // Spacing shrinks as moves grow: 24 moves give 0.5 seconds, while 6 moves give 2, which is
	    // then capped at maxInterval.
	    var interval = Mathf.Clamp(12f/movesLeft, 0f,maxInterval);

	    bool isFirstBee = true;
	    
	    if (!ScoreBar.PlankVisible)
	    {
            fiberRunner.Run(ScoreBar.AnimatePlankIn(), false);
		    SingletonAsset<SoundDatabase>.Instance.aftermathDeployPlank.Play();
	    }

        SingletonAsset<SoundDatabase>.Instance.aftermathMakeBee.ResetSequential();

        while (movesLeft > 0 && candidates.Count > 0)
        {                
            var cell = candidates[0];

            candidates.RemoveAt(0);

            movesLeft--;

            // Not awaited, so several conversions run at once, paced only by the waits below.
            fiberRunner.Run(AnimateAndResolve(cell, session, isFirstBee), false);

            if (isFirstBee )
            {
                yield return FiberHelper.Wait(SingletonAsset<ResolverSettings>.Instance.aftermathAllAtOnce.aftermathWaitAfterFirstBee);
            }

	        yield return FiberHelper.Wait(interval);

            isFirstBee = false;

	        // Set after each wait, so the global time scale stays fast from the second spawn on;
	        // being global, it must be restored below.
	        Time.timeScale = SingletonAsset<ResolverSettings>.Instance.aftermathAllAtOnce.aftermathFastBeeTimeScale;
        }		    
	    
	    // Every launched conversion must finish before time is restored and pieces are activated.
	    while (!fiberRunner.IsDone())
	    {
	        yield return null;
	    }

        Time.timeScale = 1f;

	    yield return ActivateRemainingPowerBees(session);

	}

	IEnumerator AnimateAndResolve(Hex cell, LevelSession session, bool first)
    {
		var pieceId = PieceId.Create<PowerRocket>();

	    yield return AnimateMoveConversion(cell, session, first);

        SingletonAsset<SoundDatabase>.Instance.aftermathMakeBee.PlaySequential();
        Piece newPowerPiece = session.Board.SpawnPiece(pieceId);
	    // Equal weights give each upward direction a one-in-three chance.
	    if (newPowerPiece.IsRotatable)
	    {
	        var lottery = new Lottery<Direction>();
	        lottery.Add(1f, Direction.Up);
	        lottery.Add(1f, Direction.UpLeft);
	        lottery.Add(1f, Direction.UpRight);
	        newPowerPiece.Direction = lottery.PickRandomItem();
        }

        session.Board.DespawnPieceAt(cell);
        newPowerPiece.Cell = cell;
	    session.Board.AlignPieceToTile(newPowerPiece);
	    newPowerPiece.ZSorter().layer = ZLayer.BoardPiece;
        yield return newPowerPiece.transform.ScaleTransform(new Vector3(1f, 0.5f,1f), Vector3.one, SingletonAsset<CurvesDatabase>.Instance.wobblyScaleIn, 0.2f);
	            
    }
}

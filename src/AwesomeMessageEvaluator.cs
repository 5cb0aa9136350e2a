using UnityEngine;

/// <summary>
/// Shows a praise message when one turn clears more pieces than the configured threshold, but only
/// during normal player turns.
/// </summary>
public class AwesomeMessageEvaluator
{
	LevelSession session;
	int viewLayer;
	int awesomeDegree;
	int piecesClearedThisTurn;

	public AwesomeMessageEvaluator(LevelSession session, int viewLayer)
	{
		this.session = session;
		this.viewLayer = viewLayer;

		session.TurnLogic.DropCompleted += TurnLogicOnDropCompleted;
		session.TurnLogic.PieceCleared += TurnLogicOnPieceCleared;
    }
	
	/// <summary>
	/// Counts every cleared piece; the count is reset when the turn's drop completes.
	/// </summary>
	void TurnLogicOnPieceCleared(Piece piece, int i, HitMark arg3, bool arg4)
	{
		piecesClearedThisTurn++;
	}

    /// <summary>
    /// Must be called to unsubscribe, or the session keeps this evaluator alive and firing.
    /// </summary>
    public void End()
	{
		session.TurnLogic.DropCompleted -= TurnLogicOnDropCompleted;
		session.TurnLogic.PieceCleared -= TurnLogicOnPieceCleared;
	}
	
	void TurnLogicOnDropCompleted()
	{
		int piecesCleared = piecesClearedThisTurn;
		// Reset every turn, before the early returns, so no count carries into the next turn.
		piecesClearedThisTurn = 0;
		if (piecesCleared > SingletonAsset<ResolverSettings>.Instance.awesomeMessageThreshold)
		{
			if (session.InAftermath)
			{
				return;
			}
			
			if (session.MovesLeft < 1)
			{
				return;
			}
			
			if (session.State != LevelSession.SessionState.Playing)
			{
				return;
			}

            string message = L.Get(SingletonAsset<ResolverSettings>.Instance.GetAwesomeMessage(awesomeDegree));
            EffectPool.Instance.SpawnEffect("AwesomeMessage", Vector3.zero, viewLayer, message, message);		
		}
	}
}

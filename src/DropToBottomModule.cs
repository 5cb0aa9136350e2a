/*
 * Removes DropToBottom pieces that sit in cells able to collect drops. After each drop iteration
 * it scans every board cell, then animates and clears each such piece. It then flags the drop
 * logic to update again.
 */
using System.Collections;

public class DropToBottomModule : LogicModule
{
	private TurnLogic turnLogic;

    /// <summary>
    /// Must run before PostDropIteration, which clears pieces through the stored turnLogic.
    /// </summary>
    public override void LevelBegin(TurnLogic turnLogic)
	{
		this.turnLogic = turnLogic;
	}

    public override IEnumerator ResolveAfterInteraction()
	{
		yield break;
	}

    public override IEnumerator PostDropIteration(DropLogic.UpdateFlag updateAgain)
    {
        foreach(var hex in GameBoard.Instance.boardCells)
        {
            if(hex.piece is DropToBottom && hex.CanCollectDrops)
            {
                yield return CollectJar(hex);
                // Asks for another drop pass, since the detached piece no longer occupies its
                // cell.
                updateAgain.NeedUpdate();
            }
        }
        yield break;
    }

    private IEnumerator CollectJar(Hex boardCell)
    {
        var drop = boardCell.piece;

        // Detached before the removal animation; ClearPiece and DespawnPiece run only after the
        // animation finishes.
        drop.DetachFromBoard();
        var board = GameBoard.Instance;
        EffectPool.Instance.SpawnEffect(
            "PowerBlastEffect",
            boardCell.transform.position,
            board.gameObject.layer);

       yield return drop.AnimateRemoval();

       turnLogic.ClearPiece(drop);
       board.DespawnPiece(drop);
    }
}

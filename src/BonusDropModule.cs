/*
 * Tracks collectible bonus drops during a level. LevelBegin subscribes to piece clears and move
 * changes, and each spent move is reported to BonusDropManager. ModifyDefaultSpawn swaps a normal
 * spawn for a BonusDrop when the manager allows it. Clearing a BonusDrop collects it and shows an
 * effect. On the player's first collection it also disables input and waits for the next
 * DropCompleted; a fiber then waits for effects to finish before re-enabling input and showing the
 * explanation view.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class BonusDropModule : LogicModule
{
    private TurnLogic turnLogic;
    /// <summary>
    /// Runs ShowFirstTimeView, and is started only from TurnLogicOnDropCompleted.
    /// </summary>
    private Fiber fiber = new Fiber();

    public BonusDropModule()
    {

    }

    /// <summary>
    /// These handlers are never removed.
    /// </summary>
    public override void LevelBegin(TurnLogic logic)
    {
        turnLogic = logic;
        turnLogic.PieceCleared += TurnLogic_PieceCleared;
        turnLogic.Session.MovesChanged += LevelSession_MovesChanged;
    }

    private void TurnLogicOnDropCompleted()
    {
        // Unsubscribes first so the explanation is shown once, even though later drops keep
        // completing.
        turnLogic.DropCompleted -= TurnLogicOnDropCompleted;
        fiber.Start(ShowFirstTimeView());
    }

    private IEnumerator ShowFirstTimeView()
    {
        // Polled once per frame so the view does not open over a collection effect that is still
        // playing.
        while (EffectPool.Instance.AnyEffectsPlaying)
        {
            yield return null;
        }
        UICamera.EnableInput();
        UIViewManager.Instance.ShowView<BonusDropFirstTimeView>();
    }

    private void LevelSession_MovesChanged(LevelSession levelSession, int amountChanged)
    {
        // UseMove reports -1 and AddExtraMoves reports a positive count, so only spent moves are
        // marked.
        if(amountChanged < 0)
        {
            BonusDropManager.Instance.MarkMove();
        }
    }

    private void TurnLogic_PieceCleared(Piece piece, int i, HitMark arg3, bool arg4)
    {
        if (piece is BonusDrop)
        {
            BonusDropManager.Instance.CollectDrop();
            BonusDropManager.PersistableState state = Synetro.UserSettingsManager.Get<BonusDropManager.PersistableState>();
            // Input disabled below is re-enabled only in ShowFirstTimeView, after the next drop
            // completes.
            if (!state.HasSeenExplanation)
            {
                state.HasSeenExplanation = true;
                Synetro.InventoryManager.Instance.SetAmount((InventoryItem)"BonusDrop", BonusDropManager.Instance.DropsRequiredForPrize, "BonusDropFirstTimeCollected");
                UICamera.DisableInput();
                turnLogic.DropCompleted += TurnLogicOnDropCompleted;
            }
            ShowPresentCollectEffect(piece.transform.position, piece.MatchFlag);
        }
    }

    private void ShowPresentCollectEffect(Vector3 position, MatchFlag color)
    {
        var effect = EffectPool.Instance.SpawnEffect(
            "BonusDropCollected",
            Vector3.zero,
            turnLogic.Board.gameObject.layer,
            color,
            position);
        effect.GetElement().SetSizeAndDoLayout(UIViewManager.Instance.FindView<GameView>().GetElementSize());
    }

    public override bool ModifyDefaultSpawn(ref PieceId pieceIdToSpawn)
    {
        // Each check keeps the normal spawn; e.g. with MovesLeft at 1 the original piece spawns
        // unchanged.
        if (turnLogic.Session.HasReachedGoal)
        {
            return false;
        }
        if (turnLogic.Session.MovesLeft <= 1)
        {
            return false;
        }
        if (!BonusDropManager.Instance.CanSpawnItem)
        {
            return false;
        }

        // Resets the manager's move count, then keeps the replaced piece's MatchFlag on the
        // BonusDrop.
        BonusDropManager.Instance.ResetMoves();
        pieceIdToSpawn = PieceId.Create<BonusDrop>(pieceIdToSpawn.MatchFlag);
        return true;
    }
}

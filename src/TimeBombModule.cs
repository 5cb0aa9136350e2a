using System.Collections;

/// <summary>
/// Counts bombs down after each interaction and ends the session once a drop finishes while any
/// bomb has run out.
/// </summary>
public class TimeBombModule : LogicModule
{
    TurnLogic turnLogic;
    bool anyBombAboutToExplode;

    public TimeBombModule()
    {
    }

    public override void LevelBegin(TurnLogic turnLogic)
    {
        this.turnLogic = turnLogic;
        this.turnLogic.Session.StateChanged += delegate(LevelSession session)
        {
            // Bomb timers reset whenever the session returns to Playing.
            if (this.turnLogic.Session.State == LevelSession.SessionState.Playing)
            {
                ResetBombs();
            }
        };
        this.turnLogic.DropCompleted += TurnLogic_DropCompleted;
    }

    private void TurnLogic_DropCompleted()
    {
        // The loss is applied only after the drop settles and only if the session is still
        // Playing, so a win reached in the same drop is kept.
        if (anyBombAboutToExplode && turnLogic.Session.State == LevelSession.SessionState.Playing)
        {
            turnLogic.Session.SetState(LevelSession.SessionState.BombsTimedOut);
        }
    }

    public override IEnumerator ResolveAfterInteraction()
    {
        // Timers do not tick once the session has left Playing.
        if (this.turnLogic.Session.State != LevelSession.SessionState.Playing)
        {
            yield break;
        }

        anyBombAboutToExplode = false;

        foreach (TimeBomb timebomb in GameBoard.Instance.ActivePieceTypes<TimeBomb>())
        {
            if(timebomb.Decrement())
            {
                anyBombAboutToExplode = true;
            }
        }
    }

    public override IEnumerator PostDropIteration(DropLogic.UpdateFlag updateAgain)
    {
        yield break;
    }

    private void ResetBombs()
    {
        foreach (TimeBomb timebomb in GameBoard.Instance.ActivePieceTypes<TimeBomb>())
        {
            timebomb.Reset();
        }
    }
}

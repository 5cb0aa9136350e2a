/*
 * Gives every enabled Morph on the board a new random color. This happens once without animation
 * at level start, and again with animation after each completed drop, followed by a refresh of
 * piece clusters.
 */
using System.Collections;
using System.Collections.Generic;

public class MorphModule : LogicModule
{
    TurnLogic turnLogic;
    List<Morph> morphs = new List<Morph>();

    public MorphModule()
    {
    }

    public override void LevelBegin(TurnLogic turnLogic)
    {
        this.turnLogic = turnLogic;
        turnLogic.DropCompleted += HandleDropCompleted;
        DoMorph(false);
    }

    void HandleDropCompleted()
    {
        DoMorph(true);
        GameBoard.Instance.RefreshPieceClusters();
    }

    public override IEnumerator ResolveAfterInteraction()
    {
        yield break;
    }

    void DoMorph(bool withAnimation)
    {
        morphs.Clear();
        foreach (var c in GameBoard.Instance.boardCells)
        {
            var morph = c.piece as Morph;
            if (c.Disabled || morph == null) continue;

            // The current color is removed from a copy of the level's enabled colors, so with Red,
            // Green and Blue enabled, a Red morph becomes Green or Blue.
            List<MatchFlag> availableFlags = new List<MatchFlag>(turnLogic.Session.LevelAsset.enabledColors);
            availableFlags.Remove(morph.MatchFlag);

            morph.ChangeColor(availableFlags.GetRandom<MatchFlag>(), withAnimation);
        }
    }
}

/*
 * Makes golems jump once per turn onto random cells that hold a single Normal piece, leaving a
 * GroundCrack there. Golems are collected once at level start. On the first pre-drop iteration,
 * idle golems jump, then golems in the Hit state are dropped from the list. Each jump runs the arc
 * and the crack reveal as parallel fibers started on the golem, with staggered start times. After
 * each interaction, every crack on the board is asked to dissolve and is despawned when Dissolve
 * returns true.
 */
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class GolemModule : LogicModule
{
    private const float JumpDuration = 0.3f;

    List<Golem> golems;
    GameBoard board;
    TopologyHelper jumpTopology;
    List<GroundCrack> cracksToRemove;

    public GolemModule()
    {
    }

    public override void LevelBegin(TurnLogic turnLogic)
    {
        this.board = GameBoard.Instance;
        // Eligible targets hold exactly one piece, and that piece must be a Normal, so cells with
        // stacked pieces or other piece types are never landed on.
        jumpTopology = new TopologyHelper((cell) => cell != null && !cell.Disabled && cell.Pieces.Count == 1 && cell.piece is Normal);
        golems = new List<Golem>();

        board.IteratePieces((c, p) => {
            var golem = p as Golem;
            if (golem != null)
            {
                golems.Add(golem);
            }
        });

        cracksToRemove = new List<GroundCrack>();
    }

    public override void Cleanup()
    {
        foreach (var golem in golems)
        {
            golem.Cleanup();
        }
    }

    public override void PreDropIteration(int iterationIndex)
    {
        // Only the first drop iteration acts, so each golem jumps at most once per turn.
        if (iterationIndex > 0)
        {
            return;
        }

        JumpGolems();
        RemoveHittedGolems();
    }

    public override IEnumerator ResolveAfterInteraction()
    {
        cracksToRemove.Clear();

        // Cracks are gathered first so that despawning happens after the board iteration has
        // finished.
        this.board.IteratePieces(delegate(Hex c, Piece p)
        {
            var crack = p as GroundCrack;
            if (crack != null)
            {
                cracksToRemove.Add(crack);
            }
        });

        foreach (GroundCrack crack in cracksToRemove)
        {
            if (crack.Dissolve())
            {
                this.board.DespawnPiece(crack);
            }
        }

        yield break;
    }

    void JumpGolems()
    {
        this.jumpTopology.Clear();
        this.jumpTopology.AddCellsFromBoard(this.board);

        float delay = 0f;

        for (int i = 0; i < this.golems.Count; i++)
        {
            Golem golem = this.golems[i];
            if (golem.CurrentState != Golem.State.Idle)
            {
                continue;
            }
            Hex randomCell = this.jumpTopology.GetRandomCell();
            if (randomCell != null)
            {
                // Removing the chosen cell keeps two golems from landing on the same cell in one
                // turn.
                this.jumpTopology.RemoveCell(randomCell);
                Piece pieceBellow = randomCell.piece;
                pieceBellow.DetachFromBoard();
                GroundCrack groundCrack = this.board.SpawnPieceAt(randomCell, PieceId.Create<GroundCrack>(string.Empty)) as GroundCrack;
                groundCrack.Reset();
                // The origin is read from golem.Cell before it is reassigned below. With the 0.2
                // step, the first golem jumps at 0 and its crack appears at 0.3, and the second
                // jumps at 0.2 and its crack appears at 0.5.
                golem.StartAnimation(FiberHelper.RunParallel(AnimateCrack(pieceBellow, groundCrack, delay + JumpDuration), JumpGolem(golem, golem.Cell, randomCell, delay, JumpDuration)));
                delay += 0.2f;
                golem.Cell = randomCell;
            }
        }
    }

    void RemoveHittedGolems()
    {
        for (int i = 0; i < golems.Count; i++)
        {
            Golem golem = golems[i];
            if (golem.CurrentState == Golem.State.Hit)
            {
                golems.RemoveAt(i);
                // Stepping back after RemoveAt rechecks the element that shifted into this index.
                i--;
            }
        }
    }

    IEnumerator JumpGolem(Golem golem, Hex origin, Hex target, float delay, float duration)
    {
        Vector2 source = origin.LocalPosition;
        Vector2 dest = target.LocalPosition;

        yield return new Fiber.OnExit(() =>
        {
            golem.transform.localPosition = dest;
        });

        yield return FiberHelper.Wait(delay);

        yield return FiberAnimation.Animate(duration,
            (t) =>
            {
                // The height offset is sin(t·π)·300, which is zero at both ends and peaks at 300
                // units at t = 0.5.
                golem.transform.localPosition = Vector3.Lerp(source, dest, t) + Vector3.up * Mathf.Sin(t * Mathf.PI) * 300f;
            }
        );
    }

    IEnumerator AnimateCrack(Piece normalPiece, GroundCrack crack, float delay)
    {
        crack.gameObject.SetActive(false);
        yield return new Fiber.OnExit(() =>
        {
            // Until exit, the detached piece stays visible and the crack stays hidden, so the swap
            // happens as the golem lands.
            crack.gameObject.SetActive(true);
            this.board.DespawnPiece(normalPiece);
        });

        yield return FiberHelper.Wait(delay);
    }
}

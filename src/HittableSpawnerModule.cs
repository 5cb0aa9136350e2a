/*
 * Lets every HittableSpawner on the board spawn once per turn, on the first pre-drop iteration.
 * Spawners are collected at level start and share one dictionary of candidate cells keyed by
 * PieceId.
 */
using System.Collections;
using System.Collections.Generic;

public class HittableSpawnerModule : LogicModule
{
    List<HittableSpawner> spawners;
    GameBoard board;
    Dictionary<PieceId, TopologyHelper> availableCells;

    public HittableSpawnerModule()
    {
    }

    public override void LevelBegin(TurnLogic turnLogic)
    {
        this.board = GameBoard.Instance;
        spawners = new List<HittableSpawner>();

        board.IteratePieces((c, p) => {
            var spawner = p as HittableSpawner;
            if (spawner != null)
            {
                spawners.Add(spawner);
            }
        });

        availableCells = new Dictionary<PieceId, TopologyHelper>();
    }

    public override void Cleanup()
    {
        foreach (var spawner in spawners)
        {
            spawner.Cleanup();
        }
    }

    public override void PreDropIteration(int iterationIndex)
    {
        if (iterationIndex > 0)
        {
            return;
        }

        // The candidate map is rebuilt each turn. All spawners fill it before any of them spawns,
        // so every search sees the board as it was before this turn's spawns.
        this.availableCells.Clear();

        foreach (var spawner in spawners)
        {
            spawner.FindAvaliableCells(this.board, this.availableCells);
        }

        foreach (var spawner in spawners)
        {
            spawner.TryDoSpawn(this.board, this.availableCells);
        }
    }

    public override IEnumerator ResolveAfterInteraction()
    {
        yield break;
    }
}

/*
 * Plays a lookup animation on a random colored blocker every 5 to 10 seconds. LevelBegin creates
 * the list and the looping fiber only if the board already has blockers or the level can spawn
 * them as additional spawns. Cleanup terminates the fiber.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;
using UnityEngine;

public class ColoredBlockerModule : LogicModule
{
    private Fiber fiber;
    private GameBoard board;
    private List<ColoredBlocker> coloredBlockers;

    public ColoredBlockerModule() { }

    private bool CanSpawnColoredBlocker(TurnLogic turnLogic)
    {
        var level = turnLogic.Session.LevelAsset;
        string coloredBlockerTypeName = typeof(ColoredBlocker).Name;
        // True when any additional spawn entry names ColoredBlocker by type name, even if none are
        // on the board yet.
        foreach (Level.SpawnInfo spawnInfo in level.additionalSpawns)
        {
            if (spawnInfo.id.TypeName == coloredBlockerTypeName)
            {
                return true;
            }
        }
        return false;
    }

    public override void LevelBegin(TurnLogic turnLogic)
    {
        board = turnLogic.Board;
        if (board.ActivePieceTypes<ColoredBlocker>().Count() > 0 || CanSpawnColoredBlocker(turnLogic))
        {
            coloredBlockers = new List<ColoredBlocker>();
            fiber = new Fiber(WaitAndCallLookup());
        }
    }


    public override void Cleanup()
    {
        Fiber.TerminateIfAble(fiber);
    }

    private IEnumerator WaitAndCallLookup()
    {
        while (true)
        {
            yield return FiberHelper.Wait(UnityEngine.Random.Range(5f, 10f));
            // The board is queried afresh on each pass and the list is cleared after use, so newly
            // spawned or removed blockers are picked up.
            coloredBlockers.AddRange(board.ActivePieceTypes<ColoredBlocker>());
            if (coloredBlockers.Count > 0)
            {
                coloredBlockers.GetRandom().PlayLookup();
                coloredBlockers.Clear();
            }
        }
    }
}

/*
 * Registers as a level logic module but does nothing at begin or after interaction.
 */
using Fibers;
using System.Collections;
using UnityEngine;

public class ConveyorModule : LogicModule
{
    public override void LevelBegin(TurnLogic turnLogic)
    {
    }

    public override IEnumerator ResolveAfterInteraction()
    {
        yield break;
    }
}

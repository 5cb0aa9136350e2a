/*
 * Base class for per-level rule modules. Every hook is virtual with an empty default, so a module
 * overrides only the stages it reacts to, and ModifyDefaultSpawn returns false unless overridden.
 */
using System.Collections;
using System.Collections.Generic;

public abstract class LogicModule
{
    protected LogicModule()
    {
    }

    public virtual void LevelBegin(TurnLogic turnLogic)
    {
    }

    public virtual IEnumerator ResolveAfterInteraction()
    {
        yield break;
    }

    public virtual IEnumerator PostDropIteration(DropLogic.UpdateFlag updateAgain)
    {
        yield break;
    }

    public virtual void PreDropIteration(int iterationIndex)
    {
    }

    public virtual void Cleanup()
    {
    }

    public virtual void AllHitsApplied(List<HitMark> hitMarks)
    {
    }

    public virtual bool ModifyDefaultSpawn(ref PieceId pieceIdToSpawn)
    {
        return false;
    }
}

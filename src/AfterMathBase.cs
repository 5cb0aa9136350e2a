/*
 * Drives the end-of-level aftermath phase, which turns unused moves into board effects. Run raises
 * the session's aftermath flag and returns early when no moves remain. Otherwise it runs the
 * subclass's Logic coroutine, resets time scale and waits briefly before clearing the flag.
 * Subclasses use the static helpers to fire the board's power pieces in one resolve, and
 * AnimateMoveConversion to drop a bee from the score bar onto a cell. The score bar is reached
 * through the function stored by Run, so Run must be called before ScoreBar is read.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using NinjaUI;
using Synetro.Splinx;
using Spine;
using Spine.Unity;

public abstract class AfterMathBase
{
    private Func<ScoreBar> scoreBarFunction;

    public IEnumerator Run(LevelSession session, Func<ScoreBar> scoreBarFunction)
    {
        session.InAftermath = true;
        this.scoreBarFunction = scoreBarFunction;
        int movesLeft = session.MovesLeft;
        // The flag is raised before this check and lowered on the early exit, so with zero or
        // negative moves left the session leaves aftermath at once and Logic never runs.
        if (movesLeft <= 0)
        {
            session.InAftermath = false;
            yield break;
        }
        session.InAftermath = true;
        yield return this.Logic(session);
        Time.timeScale = 1f;
        yield return FiberHelper.Wait(0.4f);
        session.InAftermath = false;
        yield break;

    }

    protected ScoreBar ScoreBar
    {
        get
        {
            return scoreBarFunction();
        }
    }

    protected abstract IEnumerator Logic(LevelSession session);

    /// <summary>
    /// Collects every power piece on the active cells in random order and fires them all together.
    /// It then polls each frame until no drop is in progress, so the board has settled before this
    /// returns.
    /// </summary>
    public static IEnumerator ActivateRemainingPowerBees(LevelSession session)
    {
        List<PowerPiece> powerPieces = new List<PowerPiece>();
        foreach (Hex h in session.Board.ActiveCells)
        {
            if (h.piece is PowerPiece)
            {
                powerPieces.Add(h.piece as PowerPiece);
            }
        }
        powerPieces.Shuffle();

        yield return ActivatePowerPiecesInParallel(session, powerPieces);

        while (DropLogic.IsDropping)
        {
            yield return null;
        }
        yield break;
    }

    protected static IEnumerator ActivatePowerPiecesInParallel(LevelSession session, List<PowerPiece> powerPieces)
    {
        // The guard is needed because the resolve below is anchored at the first piece's cell and
        // cannot index an empty list.
        if (powerPieces == null || powerPieces.Count == 0)
        {
            yield  break;
        }

        // A single custom resolve marks every piece hit with cause Aftermath, so they go off
        // together rather than in one resolve each.
        yield return session.TurnLogic.ResolveCustom(powerPieces[0].Cell, resolver =>
        {
            foreach (PowerPiece pp in powerPieces)
            {
                resolver.MarkHit(pp.Cell, HitCause.Aftermath, 0f, null, false);
            }
        });
        yield break;
    }

	protected
	IEnumerator AnimateMoveConversion(Hex cell, LevelSession session, bool first)
    {
        AftermathBee bee = this.ScoreBar.SpawnAftermathBee();
        bee.transform.parent = null;
        bee.gameObject.SetLayerRecursively(this.ScoreBar.gameObject.layer);
        SkeletonUtilityBone[] boneControllers = bee.gameObject.GetComponentsInChildren<SkeletonUtilityBone>();
        SkeletonUtilityBone boneController = null;
        foreach (SkeletonUtilityBone bc in boneControllers)
        {
            if (bc.name == "BUSYBEE")
            {
                boneController = bc;
            }
        }
        boneController.mode = SkeletonUtilityBone.Mode.Follow;

        string animationName = "Aftermath_bee";
        int frameToUnmask = 43;
        // Later bees use the faster animation and unmask at frame 11 instead of 43. Dividing by 30
        // turns frames into seconds, so 43 gives about 1.43 s and 11 about 0.37 s.
        if (!first)
        {
            animationName = "Aftermath_bee_fast";
            frameToUnmask = 11;
            SingletonAsset<SoundDatabase>.Instance.aftermathBeeEnterHole.Play();
        }

        TrackEntry track = bee.spine.PlayAnimation(0, animationName, false);

        // Runs after each skeleton update and keeps the bee at the spawn point, shifted one unit
        // along z one way before the unmask time and the other way after it.
        UpdateBonesDelegate updater = new UpdateBonesDelegate(delegate (ISkeletonAnimation a)
        {
            if (track != null)
            {
                bee.transform.position = ScoreBar.AftermathBeeSpawnPoint.position + (Vector3.back * (track.time > frameToUnmask / 30f ? 1 : -1));
            }
        });

        bee.spine.UpdateComplete += updater;

        yield return FiberHelper.Wait(frameToUnmask / 30f);

        bee.SetUnmasked();

        bool eventCaught = false;
        // Each plank event spends one move and bounces the plank. The takeover event ends the wait
        // below, so the code can then steer the bone itself.
        track.Event += delegate (Spine.AnimationState state, int index, Spine.Event e)
        {
            if (e.Data.Name == "programmer takes over")
            {
                eventCaught = true;
            }
            if (e.Data.Name == "plank")
            {
                ScoreBar.FlashMoves();
                session.UseMove();
                FiberCtrl.Pool.Run(ScoreBar.AnimatePlankBounce());
            }
        };

        while (bee.spine.state.Tracks.Count > 0 && !eventCaught)
        {
            yield return null;
        }

        Vector3 orgPos = boneController.transform.position;
        boneController.mode = SkeletonUtilityBone.Mode.Override;
        bee.spine.state.ClearTracks();
        bee.spine.UpdateComplete -= updater;

        Vector3 destPos = cell.transform.position;
        float destScale = .5f;

        // LerpNoClamp lets the fall curve overshoot the cell. Scale shrinks from 1 to 0.5, and
        // rotation eases 20% per update toward the direction still to travel.
        yield return FiberAnimation.Animate(0, SingletonAsset<ResolverSettings>.Instance.aftermathBeeFall, delegate (float f)
        {
            Vector3 currentPosition = FiberAnimation.LerpNoClamp(orgPos, destPos, f);
            Vector2 dir = destPos - currentPosition;
            float angle = dir.DirectionToDegrees() + 90f;

            boneController.transform.position = currentPosition;
            boneController.transform.localScale = Vector3.one * Mathf.Lerp(1f, destScale, f);
            boneController.transform.localRotation = Quaternion.Lerp(boneController.transform.localRotation, Quaternion.Euler(0f, 0f, angle), 0.2f);
            boneController.DoUpdate();
        });

        yield return FiberAnimation.ScaleTransform(boneController.transform, Vector3.one * destScale, new Vector3(destScale, 0.1f, 1), null, 0.05f);
        FiberCtrl.Pool.Run(CameraShaker.ShakeDecreasing(0.3f, 5f, 20f, 0f));
        GameObject.Destroy(bee.gameObject);
    }
}

/*
 * Runs a booster that waits for a click on a board cell accepted by IsCellValidForSelection, then
 * plays a bee sequence that ends by hitting that cell and its active neighbours. SelectionPhase
 * stores the chosen cell in selectedCell, and Logic later reads it; if no cell was stored,
 * selectedCell is null. The bee is animated in two layers. StartSequence, MoveAndScaleBee and the
 * jitter in Logic only write animatedPosition. Each frame, Update adds a hover bob and a depth
 * offset to that value and writes the result to visualPivot, so those movements show only through
 * Update.
 */
using System.Collections;
using NinjaUI;
using NinjaEvents;
using UnityEngine;

public class ClearSingleBoosterLogic : BoosterLogic
{
    public SkeletonAnimation spineObject;
    public Transform visualPivot;
    /// <summary>
    /// Depth recorded by StartSequence. Update adds z - 30 to the animated position, so z is 0
    /// until StartSequence has run.
    /// </summary>
    float z;
    /// <summary>
    /// Height of the vertical bob in Update. The bob is a sine at 10 radians per second, so the bee
    /// moves between -15 and +15 on y.
    /// </summary>
    float hoverFactor = 15;
    Hex selectedCell;
    protected Vector3 animatedPosition;
    /// <summary>
    /// Terminated by the OnExit handler that Logic registers first, whichever way Logic's fiber
    /// ends.
    /// </summary>
    Fibers.Fiber titleAnimationFiber = new Fibers.Fiber();

    protected override string SelectionMessage()
    {
        BBBoosterMetaData metaData = Synetro.InventoryManager.Instance.GetMetaData<BBBoosterMetaData>((InventoryItem)"BoosterClearSingle");
        return L.Get(metaData.SelectionText);
    }

    protected override IEnumerator SelectionPhase(LevelSession session, GameView gameView)
    {
        visualPivot.gameObject.SetActive(false);
        Hex result = null;
        // Polls once per frame. Only a click on a cell that passes IsCellValidForSelection ends
        // the loop. Clicks on other cells are ignored and the loop keeps waiting.
        while (true)
        {
            // The yield comes before the input check, so the earliest click this loop can read is
            // on the frame after the phase starts.
            yield return null;

            if (Input.GetMouseButtonDown(0))
            {
                result = session.Board.GetHexAtScreenPos(Input.mousePosition);

                if (IsCellValidForSelection(session, result))
                {
                    this.selectedCell = result;
                    break;
                }
            }
        }
    }

    public override IEnumerator Logic(LevelSession session)
    {
        yield return new Fibers.Fiber.OnExit(delegate { this.titleAnimationFiber.Terminate(); });

        this.visualPivot.gameObject.SetActive(true);
        this.spineObject.state.SetAnimation(0, "active", false);

        var metaData = Synetro.InventoryManager.Instance.GetMetaData<BBBoosterMetaData>((InventoryItem)"BoosterClearSingle");
        yield return StartSequence(L.Get(metaData.Title));

        // The centre point is captured once, so the jitter shakes around a fixed point. Over 0.5 s
        // the offset is sin(50t) and cos(40t) scaled by 10, so x and y each stay within ±10 units.
        Vector3 p = this.visualPivot.position;

        yield return FiberAnimation.Animate(0.5f, delegate(float t)
        {
            this.animatedPosition = p + new Vector3(Mathf.Sin(t * 50f), Mathf.Cos(t * 40f), 0) * 10;
        });

        // An end scale of 0 shrinks the bee to nothing as it reaches the cell, over 0.2 s.
        yield return MoveAndScaleBee(selectedCell.transform.position, 0f, SingletonAsset<CurvesDatabase>.Instance.easeInOut, 0.2f);

        yield return DetonateBomberBee(selectedCell, session);

    }

    /// <summary>
    /// Hides the bee and records its depth. It then restarts the bee at world origin at scale 0.1
    /// and grows it to full size while flying it to this object's position shifted by x. Finally it
    /// shows the message 300 units above and waits until that effect finishes.
    /// </summary>
    protected IEnumerator StartSequence(string message1, float x=0, float waitTime=1)
    {
        this.visualPivot.gameObject.SetActive(false);
        this.z = this.transform.position.z;
        SingletonAsset<SoundDatabase>.Instance.boosterActivated.Play();
        visualPivot.gameObject.SetActive(true);
        // MoveAndScaleBee reads its start point from this position, so the flight begins at world
        // origin.
        visualPivot.transform.position = new Vector3(0, 0, 0);
        visualPivot.transform.localScale = Vector3.one * 0.1f;
        yield return MoveAndScaleBee(this.transform.position + new Vector3(x, 0f, 0f), 1f, SingletonAsset<CurvesDatabase>.Instance.easeInOut, 0.5f);
        SingletonAsset<SoundDatabase>.Instance.coolMove.Play();

        SpawnedEffect effect = (EffectPool.Instance.SpawnEffect("GameMessage", this.transform.position + new Vector3(0, 300, -40), gameObject.layer, new object[]
        {
            message1
        }));
        yield return effect.WaitUntilFinished();

    }
    /// <summary>
    /// Tweens from the pivot's current position and x scale to the targets along the curve.
    /// LerpNoClamp lets curve values outside 0–1 overshoot the endpoints. Position goes into
    /// animatedPosition for Update to apply, while scale is set directly.
    /// </summary>
    protected IEnumerator MoveAndScaleBee(Vector3 endPos, float endScale, AnimationCurve curve, float duration)
    {
        Vector3 src = this.visualPivot.transform.position;
        float scale = this.visualPivot.transform.localScale.x;
        yield return FiberAnimation.Animate(duration, curve, delegate(float t)
        {
            this.animatedPosition = FiberAnimation.LerpNoClamp(src, endPos, t);
            this.visualPivot.localScale = Vector3.one * Mathf.Lerp(scale, endScale, t);

        },false);
        yield break;
    }
    /// <summary>
    /// Starts the camera shake on the pool without waiting for it. It then resolves a custom turn
    /// in which the centre cell gets a power hit and each active neighbour gets a power hit with
    /// extra arguments.
    /// </summary>
    public IEnumerator DetonateBomberBee(Hex hex, LevelSession session)
    {
        SingletonAsset<SoundDatabase>.Instance.honeyBombLand.Play();
        FiberCtrl.Pool.Run(CameraShaker.ShakeDecreasing(duration: 0.2f, magnitude: 10f), false);
        yield return session.TurnLogic.ResolveCustom(hex, delegate (ResolveState resolver)
        {
            resolver.MarkHit(hex, HitCause.Power);
            foreach (Hex neighbour in hex.GetActiveNeighboors())
            {
                resolver.MarkHit(neighbour, HitCause.Power, 0.05f, null, false);
            }
        });
        yield break;
    }
    /// <summary>
    /// Example: when the sine is 1, the pivot sits at animatedPosition + (0, 15, z - 30).
    /// </summary>
    private void Update()
    {
        Vector3 p = this.animatedPosition +
            new Vector3(0, Mathf.Sin(Time.timeSinceLevelLoad * 10) * this.hoverFactor, this.z - 30);

        this.visualPivot.transform.position = p;
    }

}

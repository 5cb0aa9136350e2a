/*
 * Spider piece on tile layer 3 whose state and Spine animations are driven from outside. Cleanup
 * and StartAnimation control its fiber, and SetState plays the laugh for Idle or the dizzy unhappy
 * loop for Stunned. Cluster hits cannot reach it, and any other hit only sets the state to Hit.
 */
using UnityEngine;
using System.Collections;

public class Spider : Piece
{
    public enum State
    {
       Idle,
       Hit,
       Stunned,
       Stunned2
    }

    public override int TileLayer { get { return 3; } }

    public State CurrentState { get; private set; }
    public AnimationCurve deathCurve;

    public SkeletonAnimation spine;
    public DizzyStars dizzyStars;

    private Fibers.Fiber fiber = new Fibers.Fiber(Fibers.FiberBucket.Update);

    public override bool CanBeHit(HitMark hit)
    {
        return hit.cause != HitCause.Cluster;
    }

    public override void Hit(IHitResolver resolver)
    {
        if (resolver.Hit.cause != HitCause.Cluster)
        {
            CurrentState = State.Hit;
        }
    }

    public void Cleanup()
    {
        // Stops any animation passed to StartAnimation.
        fiber.Terminate();

    }

    public void StartAnimation(IEnumerator anim)
    {
        fiber.Start(anim);
    }

    public override void InitializeFromLevel(GameBoard board, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo)
    {
        base.InitializeFromLevel(board, cellInfo, pieceInfo);

        SetState(State.Idle);

        var idle = spine.state.SetAnimation(0, "idle", true);
        // Starting at a random time keeps the spiders' idle loops out of step.
        idle.time = idle.endTime * UnityEngine.Random.value; // randomize spiders idle anim
    }

    private void Start()
    {
        dizzyStars.Initialize();
    }

    public void SetState(State state)
    {
        CurrentState = state;

        switch (CurrentState)
        {
            case State.Idle:
                SingletonAsset<SoundDatabase>.Instance.spiderLaugh.Play();
                var laugh = spine.state.SetAnimation(0, "laugh", false);
                // The idle loop is queued to start 0.2 seconds before the laugh ends.
                spine.state.AddAnimation(0, "idle", true, laugh.endTime -0.2f);
                dizzyStars.gameObject.SetActive(false);
                break;
            // Hit and Stunned2 change only CurrentState.
            case State.Hit:
                break;
            case State.Stunned:
                SingletonAsset<SoundDatabase>.Instance.hitSpider.Play();
                dizzyStars.gameObject.SetActive(true);
                spine.state.SetAnimation(0, "unhappy", true);
                break;
            default:
                break;
        }
    }
}

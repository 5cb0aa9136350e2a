/*
 * Static coloured blocker that never falls and never joins clusters. It only breaks to power hits
 * or to splash from a piece of its own colour. Its pivot squashes continuously in Update on a sine
 * wave, with the phase seeded from its cell so neighbouring blockers pulse out of step.
 */
using UnityEngine;

public class ColoredBlocker : Piece {
    [SerializeField]
    protected MatchFlag matchColor;
    [SerializeField]
    private Transform pivot;

    [SerializeField]
    private Vector3 squashAmount;
    [SerializeField]
    private float squashSpeed;
    [SerializeField]
    private SkeletonAnimation spine;

    private float squashTime;

    public override MatchFlag MatchFlag {
        get { return matchColor; }
    }

    public override string CollectFlyingSpriteName {
        get {
            // Unlisted colours fall back to the purple sprite.
            switch(matchColor) {
            case "Blue":
                return "blocker_mushroom_blue_01";
            case "Green":
                return "blocker_mushroom_green_01";
            case "Pink":
                return "blocker_mushroom_pink_01";
            case "Purple":
                return "blocker_mushroom_purple_01";
            case "Red":
                return "blocker_mushroom_red_01";
            case "Yellow":
                return "blocker_mushroom_yellow_01";
            default:
                return "blocker_mushroom_purple_01";
            }
        }
    }

    public override bool HasGravity {
        get { return false; }
    }

    public override bool CanBeHit(HitMark hit) {
        if (hit.cause == HitCause.Power)
            return true;

        // Splash only counts when the splashing piece shares this colour; a splash with no source
        // piece is refused.
        if (hit.cause == HitCause.Splash && hit.causedBy != null && hit.causedBy.MatchFlag == MatchFlag) {
            return true;
        }
        return false;
    }

    public override void InitializeFromLevel(GameBoard board, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo) {
        // Phase seed example: cell (2,3) gives 20+30=50; without a cell a random phase in 0..100
        // is used.
        squashTime = Cell != null ? Cell.Coord.x * 10 + Cell.Coord.y * 10 : Random.value * 100f;
        spine.PlayAnimation(0, "lookup", false, false);
        spine.state.ClearTracks();
    }

    void Update() {
        if (pivot == null)
            return;

        // The sine factor runs from -1 to 1 and is passed to LerpNoClamp between one and
        // squashAmount; squashSpeed sets how fast the phase advances per second.
        pivot.localScale = FiberAnimation.LerpNoClamp(Vector3.one, squashAmount, Mathf.Sin(squashTime));
        squashTime += Time.deltaTime * squashSpeed;
    }

    public override bool ClusterCompatibleWithPiece(Piece other) {
        return false;
    }

    public override bool PreventCluster {
        get { return true; }
    }

    public void PlayLookup() {
        spine.PlayAnimation(0, "lookup", false, false);
    }
}

/*
 * Base for pieces that count power and splash hits and, once Hits reaches MaxHits, throw
 * SpawnAmount new pieces onto random valid cells. The board must call FindAvaliableCells on the
 * spawners with one shared dictionary before calling TryDoSpawn. That way every ready spawner of a
 * type draws from one pool and removes the cells it uses, keeping two spawns off the same cell.
 * Each spawn resets the counter and plays OnSpawn followed by parallel arc animations on an
 * update-bucket fiber.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

abstract public class HittableSpawner : Piece {
    public int Hits {
        get {
            return hits;
        }
        // Every change, including loading and reset, is reported to subclasses through
        // OnHitsChanged.
        private set {
            hits = value;
            OnHitsChanged();
        }
    }

    protected abstract int MaxHits {
        get;
    }

    public abstract PieceId GetSpawnType();

    protected abstract int SpawnAmount {
        get;
    }

    private bool ShouldSpawn {
        get {
            // With MaxHits 3, the third counted hit makes this true; a level-loaded hitStage of 3
            // or more is ready at once.
            return Hits >= MaxHits;
        }
    }

    private int hits = 0;
    private Fibers.Fiber animationFiber = new Fibers.Fiber(Fibers.FiberBucket.Update);

    // Decides which cells the spawned pieces may land on.
    protected abstract bool IsCellValidForSpawn(Hex cell);

    public override bool CanBeHit(HitMark hit) {
        // Powers and splash can hit the spawner.
        return hit.cause == HitCause.Power || hit.cause == HitCause.Splash;
    }

    public override void Hit(IHitResolver resolver) {
        // Only the first hit of a resolution counts.
        if(resolver.HitNumber > 0)
            return;

        Hits++;
        OnHit();
    }

    private void ResetHits() {
        Hits = 0;
    }

    public override void InitializeFromLevel(GameBoard board, Level.CellInfo cellInfo, Level.TileElementInfo pieceInfo) {
        Hits = pieceInfo.hitStage;
    }

    public void Cleanup() {
        animationFiber.Terminate();
    }

    protected virtual void OnHitsChanged() {
    }

    protected virtual void OnHit() {
    }

    protected virtual IEnumerator OnSpawn() {
        yield break;
    }

    protected virtual IEnumerator AnimateSpawnedPiece(Hex source, Hex dest, Piece spawnedPiece) {
        var srcPos = source.LocalPosition;
        var dstPos = dest.LocalPosition;

        spawnedPiece.gameObject.SetActive(true);

        return FiberAnimation.Animate(0.4f, (t) => {
            // The arc takes 0.4 s: at t = 0.5 the piece sits 200 units above the midpoint of the
            // two cells, and z is kept.
            var pos = Vector2.Lerp(srcPos, dstPos, t) + Vector2.up * Mathf.Sin(t * Mathf.PI) * 200;
            spawnedPiece.transform.localPosition = new Vector3(pos.x, pos.y, spawnedPiece.transform.localPosition.z);
        });
    }

    private IEnumerator AnimateSpawnedPiece(GameBoard board, Hex source, Hex dest, Piece spawnedPiece, Piece pieceOnTargetCell) {
        // The displaced piece is only despawned when this fiber exits, so it goes once the arc
        // ends or the fiber stops.
        yield return new Fibers.Fiber.OnExit(() => {
            if(pieceOnTargetCell != null)
                board.DespawnPiece(pieceOnTargetCell);
        });

        yield return AnimateSpawnedPiece(source, dest, spawnedPiece);
    }

    public void FindAvaliableCells(GameBoard board, Dictionary<PieceId, TopologyHelper> availableCells) {
        if(!ShouldSpawn)
            return;

        TopologyHelper helper;
        PieceId type = GetSpawnType();
        if(!availableCells.TryGetValue(type, out helper)) {
            helper = new TopologyHelper();
            availableCells.Add(type, helper);
        }

        helper.AddCellsFromBoard(board, IsCellValidForSpawn);
    }

    public bool TryDoSpawn(GameBoard board, Dictionary<PieceId, TopologyHelper> availableCells) {
        if(!ShouldSpawn)
            return false;

        ResetHits();

        PieceId type = GetSpawnType();
        // This indexer throws if FindAvaliableCells did not add an entry for this type to the same
        // dictionary.
        TopologyHelper helper = availableCells[type];

        List<IEnumerator> animationEnumerators = new List<IEnumerator>();

        for(int i = 0; i < SpawnAmount; i++) {
            // Find next cell to spawn a piece in
            Hex dstCell = helper.GetRandomCell();
            // Fewer free cells than SpawnAmount ends the loop early with fewer spawns.
            if(dstCell == null)
                break;
            helper.RemoveCell(dstCell);

            Piece spawnedPiece = board.SpawnPiece(type);
            Piece pieceOnTargetCell = dstCell.piece;
            // An attachment joins the existing piece; any other spawn detaches that piece and
            // despawns it after the arc.
            if(!spawnedPiece.IsAttachment && pieceOnTargetCell != null) {
                pieceOnTargetCell.DetachFromBoard();
            }

            spawnedPiece.Cell = dstCell;
            // Hidden until its arc starts, where AnimateSpawnedPiece reactivates it.
            spawnedPiece.gameObject.SetActive(false);
            board.AlignPieceToTile(spawnedPiece);
            animationEnumerators.Add(AnimateSpawnedPiece(board, Cell, dstCell, spawnedPiece, spawnedPiece.IsAttachment ? null : pieceOnTargetCell));
        }

        animationFiber.Start(
            FiberHelper.RunSerial(
                OnSpawn(),
                FiberHelper.RunParallel(animationEnumerators)
        ));

        return true;
    }
}

/*
 * Portal piece on tile layer -1 that cannot be hit and has no gravity. BoardInitialized resolves
 * its target cell from a serialized index and places the exit portal there. The pipet methods
 * handle a piece passing through: entering moves it onto the mask layer at the entry depth,
 * exiting moves it to the exit depth, and finishing restores its layer and sorting.
 */
using UnityEngine;

public class Teleport : Piece
{
    public override int TileLayer { get { return -1; } }

    public Transform outPortal;
    public GameObject extryMask;
    public GameObject exitMask;

    [JsonSerializable("targetIndex")]
    public int TargetIndex { get; set; }
    public Hex Target { get; private set; }

    public override bool HasGravity { get { return false; } }

    public override void BoardInitialized(GameBoard board)
    {
        // An index outside the board's cell list, or a disabled cell, leaves no target and hides
        // the exit portal.
        Target = TargetIndex >= 0 && TargetIndex < board.boardCells.Count ? board.boardCells[TargetIndex] : null;
        if (Target != null && Target.Disabled)
            Target = null;
        if (Target != null)
        {
            outPortal.position = Target.WorldPosition;
        }
        else
        {
            outPortal.gameObject.SetActive(false);
        }
    }

    public override bool CanBeHit(HitMark hit)
    {
        return false;
    }

    #region Pipet

    private int maskLayer;
    private int orgPieceLayer;
    private float entryZPosition;
    private float exitZPosition;

    public System.Action Activated;
    public System.Action Deactivated;

    void SetTransformZ(Transform t, float z)
    {
        Vector3 pos = t.position; pos.z = z; t.position = pos;
    }

    public void PieceEntered(Piece piece)
    {
        // Only one original layer is kept, so each PieceEntered must be paired with PieceFinished
        // for the same piece before another piece enters.
        orgPieceLayer = piece.gameObject.layer;
        piece.gameObject.SetLayerRecursively(maskLayer);
        piece.ZSorter().enabled = false;
        
        SetTransformZ(piece.transform, entryZPosition);

        if (Activated != null)
        {
            Activated();
        }
    }

    public void PieceExited(Piece piece)
    {
        SetTransformZ(piece.transform, exitZPosition);
    }

    public void PieceFinished(Piece piece)
    {
        piece.gameObject.SetLayerRecursively(orgPieceLayer);
        piece.ZSorter().enabled = true;

        if (Deactivated != null)
        {
            Deactivated();
        }
    }

    public void SetMaskLayer(int layer)
    {
        maskLayer = layer;
        extryMask.SetLayerRecursively(maskLayer);
        exitMask.SetLayerRecursively(maskLayer);
        extryMask.SetActive(true);
        exitMask.SetActive(true);
    }

    public void SetSortingIndex(int entryIndex, int exitIndex)
    {
        // Index 0 puts pieces at z 10 and their mask at z 0; index 1 gives 30 and 20.
        entryZPosition = 10 + 20 * entryIndex;
        exitZPosition = 10 + 20 * exitIndex;
        SetTransformZ(extryMask.transform, entryZPosition - 10);
        SetTransformZ(exitMask.transform, exitZPosition - 10);
    }

    #endregion
}

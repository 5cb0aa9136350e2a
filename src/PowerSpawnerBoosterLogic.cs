using NinjaEvents;
using NinjaTools;
using NinjaUI;
using UnityEngine;

/// <summary>
/// Holds the booster data and the piece to spawn.
/// </summary>
public class PowerSpawnerBoosterLogic : BoosterLogic
{
    public BBBoosterMetaData boosterInfo;
    public PieceId pieceIdToSpawn;

    // Puts the piece on a random cell whose piece could be shuffled, in place of that piece; a
    // magic piece clears the colour it replaced.
    public override System.Collections.IEnumerator Logic(LevelSession session)
    {
        var cells = new System.Collections.Generic.List<Hex>(session.Board.FindCells(cell => cell.MainPieceCanBeShuffled()));
        Hex hex = cells[Random.Range(0, cells.Count)];
        MatchFlag color = hex.piece.MatchFlag;
        session.Board.DespawnPieceAt(hex);
        Piece piece = session.Board.SpawnPieceAt(hex, pieceIdToSpawn);
        if (piece.IsRotatable)
            piece.Direction = new[] { Direction.Up, Direction.UpLeft, Direction.UpRight }[Random.Range(0, 3)];
        if (piece is PowerMagic)
            ((PowerMagic)piece).ColorToClear = color;
        session.Board.RefreshPieceClusters();
        yield return piece.transform.ScaleTransform(new Vector3(1f, 0.5f, 1f), Vector3.one, SingletonAsset<CurvesDatabase>.Instance.wobblyScaleIn, 0.2f);
    }
}

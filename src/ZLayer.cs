/// <summary>
/// Depth layers of the board, from the pieces up; the layers above pieces follow each other, as
/// attachments are sorted by AboveTilesAndPieces plus their tile layer.
/// </summary>
public enum ZLayer {
	BoardPiece,
	AboveTilesAndPieces,
	AboveTilesAndPieces2,
	AboveTilesAndPieces3
}

/// <summary>
/// Moves pieces between cells; Piece.Cell goes through it so that the cells' piece lists stay in step.
/// </summary>
public interface IBoardTileAccess {
	void SetPieceTile(Piece piece, Hex newHex);
}

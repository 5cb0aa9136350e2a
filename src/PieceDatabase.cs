using System.Collections.Generic;

/// <summary>
/// Every piece kind (class and match flag) with the prefab it spawns from.
/// </summary>
[SingletonAssetPath("Assets/[Database]/Resources/PieceDatabase.asset")]
public class PieceDatabase : SingletonAsset<PieceDatabase> {
	public List<PieceInfo> pieces;
	// Match flags that stand for something else in level data ("?" is a random colour); the
	// board resolves them instead of spawning them, and they need no prefab.
	public List<MatchFlag> specialMatchIds;

	public PieceInfo GetPiece(PieceId id) {
		return pieces.Find(p => p.id == id);
	}

	public bool MatchFlagIsTokenOnly(MatchFlag flag) {
		return specialMatchIds.Contains(flag);
	}
}

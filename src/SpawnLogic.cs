/*
 * Chooses the piece to spawn into a cell. It picks either one of the level's additional spawns, by
 * weighted lottery under per-turn and board-count limits, or a normal piece of random color.
 * UpdatePieceCounters must run before GetRandomPieceIdToSpawn, because the lottery reads the
 * counts it caches in static dictionaries. Those counts are not refreshed between spawns, so each
 * spawn adds the session's AdditionallySpawnedThisTurn tally on top of them.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnLogic
{
    /// <summary>
    /// Both maps are keyed by type name. They hold the number of cells whose main piece has that
    /// type and the number of cells with the same spawn type.
    /// </summary>
    private static Dictionary<string, int> numPieceTypesOnBoard;
    private static Dictionary<string, int> numPieceSpawnTypesOnBoard;

    public static void UpdatePieceCounters(global::LevelSession session)
    {
        // Fresh dictionaries are built on each call, so the counts are a snapshot of the board at
        // that moment.
        numPieceTypesOnBoard = new Dictionary<string, int>();
        numPieceSpawnTypesOnBoard = new Dictionary<string, int>();

        foreach (var entry in session.LevelAsset.additionalSpawns)
        {
            numPieceTypesOnBoard[entry.id.TypeName] = GameBoard.Instance.NumCellsWithMainPieceType(entry.id.TypeName);
            numPieceSpawnTypesOnBoard[entry.id.TypeName] = NumCellsWithSameSpawnType(entry.id);
        }
    }

	public static PieceId GetRandomPieceIdToSpawn(Hex at, global::LevelSession session, out Level.SpawnInfo info)
	{
		PieceId result = GetRandomPieceIdToSpawnInner( at, session, out info );
		// A color is assigned only when an additional spawn was chosen and its id carries the
		// random-color flag.
		if( result.MatchFlag == (MatchFlag)GameBoard.RANDOM_COLOR && info != null ) {
			result = new PieceId( result.TypeName, session.GetRandomColor() );
		}
		return result;
	}

	private static PieceId GetRandomPieceIdToSpawnInner(Hex at, global::LevelSession session, out Level.SpawnInfo info)
    {
        info = null;

        float totalChance = 0;
        var lottery = new Lottery<Level.SpawnInfo>();

        foreach (var entry in session.LevelAsset.additionalSpawns)
        {
            if ( at.PreventAdditionalSpawn( entry.id ) ) {
                continue;
            }

            // The first time an entry is seen this turn, its tally starts at zero, so the index
            // below cannot throw.
            if (!session.AdditionallySpawnedThisTurn.ContainsKey(entry))
            {
                session.AdditionallySpawnedThisTurn[entry] = 0;
            }

            if (session.AdditionallySpawnedThisTurn[entry] >= entry.perTurn)
            {
                continue;
            }

            bool isMerger = entry.id.TypeName == typeof(Merger).Name;

            // Counts from the snapshot plus pieces already spawned from this entry this turn.
            int pieceTypeOnBoard = numPieceTypesOnBoard[entry.id.TypeName] + session.AdditionallySpawnedThisTurn[entry];
            int pieceSpawnTypeOnBoard = numPieceSpawnTypesOnBoard[entry.id.TypeName] + session.AdditionallySpawnedThisTurn[entry];

            // For goal pieces with a nonzero maxObjects, mergers excepted, the cap is how many
            // remain to collect; otherwise the cap is int.MaxValue. Example: 3 remaining with 2 on
            // the board and 1 spawned this turn gives 3 - 3 = 0, so the entry is skipped.
            int goalPieceSpawnRemaining = entry.maxObjects != 0 && session.IsGoalPiece(entry.id) && !isMerger
                ? session.GetRemainingToCollect(entry.id)
                : int.MaxValue;

            if (goalPieceSpawnRemaining - pieceTypeOnBoard > 0)
            {
                // A maxObjects of 0 means the number on the board is not capped.
                if (entry.maxObjects == 0 || pieceSpawnTypeOnBoard < entry.maxObjects)
                {
                    if (isMerger && session.IsGoalPiece(entry.id) && session.GetRemainingToCollect(entry.id) <= 0)
                    {
                        continue;
                    }

                    totalChance += entry.chance;
                    lottery.Add(entry.chance, entry);
                }
            }
        }

        // The chance left below 1 goes to a null entry, which means a default piece. Example: one
        // eligible entry at 0.25 leaves 0.75 for the default. With no eligible entries the null
        // entry gets weight 1.
        if (totalChance < 1)
        {
            lottery.Add(1 - totalChance, null);
        }

        Level.SpawnInfo item = lottery.PickRandomItem();
        if (item != null)
        {
            // Counting the pick here means later calls in the same turn apply perTurn and the
            // board caps to it.
            session.AdditionallySpawnedThisTurn[item]++;
            info = item;
            return info.id;
        }

        PieceId id = PieceId.Create<Normal>(session.GetRandomColor());
        // Turn logic may change the default normal piece through ref before it is returned.
        session.TurnLogic.ModifyDefaultSpawn(ref id);
        return id;
    }

    private static int NumCellsWithSameSpawnType(PieceId id)
    {
        int numCellWithSameSpawnType = 0;

        // For random-color ids, any piece with the same type name counts. Otherwise a piece counts
        // only if it matches the spawn type of the database prefab.
        if (id.MatchFlag == (MatchFlag)GameBoard.RANDOM_COLOR)
        {
            foreach (Hex cell in GameBoard.Instance.ActiveCells)
            {
                if (cell.piece != null)
                {
                    if (cell.piece.TypeId.TypeName == id.TypeName)
                    {
                        numCellWithSameSpawnType++;
                    }
                }
            }
        }
        else
        {
            PieceInfo info = SingletonAsset<PieceDatabase>.Instance.GetPiece(id);

            foreach (Hex cell in GameBoard.Instance.ActiveCells)
            {
                if (cell.piece != null && cell.piece.IsSameSpawnType(info.gamePrefab))
                {
                    numCellWithSameSpawnType++;
                }
            }
        }

        return numCellWithSameSpawnType;
    }
}

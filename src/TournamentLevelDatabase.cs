/// <summary>
/// The levels of the tournaments, the same in every period. The player's scores on them are the
/// tournament's, kept by TournamentManager.
/// </summary>
public class TournamentLevelDatabase : LevelDatabase {

	public LevelProxy GetTournamentLevel(int index, int period) {
		return GetLevel(index);
	}

	public override int GetPoints(int index) {
		return TournamentManager.Instance.GetScore(index);
	}

	public override bool IsCompleted(int index) {
		return GetPoints(index) > 0;
	}

	public override bool IsUnlocked(int index) {
		return index <= TournamentManager.Instance.GetHighestUnlockedLevel();
	}

	// TournamentLevelFlow hands a won score to TournamentManager, which sends it.
	public override void SaveAccomplishment(int index, int points, bool overwrite) {
	}
}

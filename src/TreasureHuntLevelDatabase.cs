/// <summary>
/// The treasure hunt's levels, opened one after another; the progress is the hunt's.
/// </summary>
public class TreasureHuntLevelDatabase : TreasureHuntCollectionAsset {

	static TreasureHuntManager.PersistableState State {
		get { return TreasureHuntManager.Instance.State; }
	}

	public override int GetPoints(int index) {
		// Levels not yet completed read as 0 instead of indexing past the list.
		return index < State.Points.Count ? State.Points[index] : 0;
	}

	public override bool IsCompleted(int index) {
		return index < State.Points.Count;
	}

	public override bool IsUnlocked(int index) {
		// Levels open in order: with 2 completed, indices 0 to 2 are unlocked.
		return index <= State.Points.Count;
	}

	public override void SaveAccomplishment(int index, int points, bool overwrite) {
		// The first completion of the next level appends a 0 slot for the comparison below to
		// fill.
		if (index == State.Points.Count) {
			State.Points.Add(0);
		}
		if (overwrite || points > State.Points[index]) {
			State.Points[index] = points;
		}
		UserSettingsManager.Instance.SaveLocalSettings();
	}
}

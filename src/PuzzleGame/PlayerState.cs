namespace PuzzleGame {

	/// <summary>
	/// The player's progress on the main map, as features read it.
	/// </summary>
	public static class PlayerState {

		public static int FarthestUnlockedLevelIndex {
			get { return SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelIndex(); }
		}
	}
}

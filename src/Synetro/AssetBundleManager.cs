namespace Synetro {

	/// <summary>
	/// A level-database bundle downloaded from the asset-bundle server waits here until the map takes
	/// it. No bundle server is part of this build, so none arrives.
	/// </summary>
	public class AssetBundleManager : AssetBundleManagerBase {

		MapsAndLevelsBundle pendingLevelDatabaseBundle;

		public bool HasPendingNewLevelDatabaseBundle {
			get { return pendingLevelDatabaseBundle != null; }
		}

		public MapsAndLevelsBundle ConsumePendingLevelDatabaseBundle() {
			MapsAndLevelsBundle bundle = pendingLevelDatabaseBundle;
			pendingLevelDatabaseBundle = null;
			return bundle;
		}
	}
}

/// <summary>
/// The setup of one map, read from the newest level bundle: the built-in one until
/// UpdateAllFromBundle brings another.
/// </summary>
public class MapSettings {
	static MapsAndLevelsBundle newestBundle;

	readonly MapIdentifier mapIdentifier;

	public MapSettings(MapIdentifier mapIdentifier) {
		this.mapIdentifier = mapIdentifier;
	}

	public MapViewSetup MapViewSetup {
		get {
			MapsAndLevelsBundle bundle = newestBundle != null ? newestBundle : SingletonAsset<MapsAndLevelsBundle>.Instance;
			return bundle.GetMapViewSetupFromMapIdentifier(mapIdentifier);
		}
	}

	public static void UpdateAllFromBundle(MapsAndLevelsBundle bundle, AnalyticsBase analytics) {
		newestBundle = bundle;
	}
}

/// <summary>
/// The game features that unlock at a level (see GameFeaturesManager).
/// </summary>
public enum FeatureType
{
	DailyQuests,
	VIB,
	Tournament,
}

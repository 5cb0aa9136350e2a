/// <summary>
/// The features that unlock at a level of the main map.
/// </summary>
public enum FeatureType
{
	DailyQuests,
	VIB,
	Tournament
}

/// <summary>
/// A level dot of the tournament map.
/// </summary>
public class TournamentDot : LevelDot
{
	protected override ILevelCollection LevelContext
	{
		get { return SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<TournamentLevelDatabase>(); }
	}
}

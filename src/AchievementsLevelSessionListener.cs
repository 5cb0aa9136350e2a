/// <summary>
/// Reports a level session's achievement progress to the platform's game service (Game Center,
/// Google Play Games). Neither is part of this build, so nothing is reported.
/// </summary>
public class AchievementsLevelSessionListener
{
	public void Initialize(LevelSession session)
	{
	}
}

using Synetro;
public class GameFeaturesManager
{
	/// <summary>
	/// Returns the level at which a feature unlocks; types with no case return 0.
	/// </summary>
	public static int GetUnlockLevelForGameFeature(FeatureType feature)
	{
		switch (feature)
		{
			case FeatureType.DailyQuests:
			{
				// Daily quests unlock two levels after the configured requirement.
				return ConfigurationManager.Get<DailyQuestConfig>().LevelRequiredForDailyQuests + 2;
			}

			case FeatureType.VIB:
			{
				return ConfigurationManager.Get<VipProgramConfig>().LevelRequiredForVip;
			}
			
			case FeatureType.Tournament:
			{
				return ConfigurationManager.Get<TournamentConfig>().LevelNrRequiredForTournament;
			}
		}

		return 0;
	}
}

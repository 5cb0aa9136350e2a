/*
 * Looks up the player level each feature needs in that feature's config.
 */
using Synetro;
public class GameFeaturesManager
{
	public static int GetUnlockLevelForGameFeature(FeatureType feature)
	{
		switch (feature)
		{
			case FeatureType.DailyQuests:
			{
				return ConfigurationManager.Get<DailyQuestConfig>().LevelRequiredForDailyQuests;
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

		// Features without a case need level 0, which any level number of zero or more meets in a
		// >= check.
		return 0;
	}
}

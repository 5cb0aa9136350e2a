/*
 * Builds the game's managers once at boot, and the order matters. BonusDropManager and
 * AskForNotificationManager register with MapPopupManager.Instance in their constructors, so
 * MapPopupManager is created before them. LevelRushManager is handed FeatureManager.Instance, so
 * it comes after FeatureManager. Only the objects passed to director.Register can be reached
 * through the Director. The rest must keep themselves in their constructors, as Analytics does
 * with its static Instance.
 */
using System.Linq;
using PuzzleGame;
using Synetro;
using UnityEngine;

/// <summary>
/// The composition root: constructs the game's managers at boot and registers in the Director those
/// that Director.Get asks for. The view manager, the effect pool and the audio manager make
/// themselves on first use.
/// </summary>
public class ApplicationConfigurator
{
	/// <summary>
	/// The ids are also asset names: Resources.Load fetches each booster's metadata under Boosters/
	/// and each ticket's under Tickets/. InventoryManager receives all eight, boosters first.
	/// </summary>
	static readonly string[] inventoryItems = { "BoosterBomb", "BoosterMagic", "BoosterBeecasso", "BoosterClearSingle", "BoosterExtraMoves" };
	static readonly string[] tickets = { "TicketBronze", "TicketSilver", "TicketGold" };

	public void ConstructObjects(Director director)
	{
		new Analytics();
		new GameEventManager();
		new UserSettingsManager();
		director.Register(new ConfigurationManager());
		new InventoryManager(inventoryItems.Select(id => Resources.Load<InventoryItemMetaData>("Boosters/" + id))
			.Concat(tickets.Select(id => Resources.Load<InventoryItemMetaData>("Tickets/" + id))));
		new LivesManager();
		new ShopManager(new ShopManagerInterface());
		new InAppPurchaseManager();
		new FeatureManager(new FeatureManagerProvider());
		new MapPopupManager();
		new TournamentManager(new TournamentUI());
		new SurveyManager(new SurveyManagerProvider());
		new TreasureHuntManager(new TreasureHuntManagerProvider());
		new ChallengeManager(new ChallengeManagerProvider());
		new GateManager(new GateManagerHelper());
		new UserCareManager();
		new GameSessionManager(new GameSessionManagerProvider());
		new LeaderboardManager();
		new SpecialOffersManager();
		new StarTournamentManagerBase();
		new CrossPromotionManager();
		director.Register(new CloudSynchronizer());
		director.Register(new ReviewManager());
		director.Register(new AssetBundleManager());
		director.Register(new FacebookClient());
		new BoosterManager();
		LevelRushManagerBase.CreateInstance<LevelRushManager>(FeatureManager.Instance);
		BonusDropManager.CreateInstance();
		new CloudClient();
		director.Register(new OneSignalManager());
		director.Register(new SendLivesAtStartManager());
		director.Register(new FacebookRequestManager(new FacebookRequestProvider()));
		FacebookUtils.Initialize(new FacebookUtilsProvider());
		new FacebookNotificationManager();
		new AskForNotificationManager(new AskForNotificationProvider());
		AndroidRotationHandler.Initialize();
		new DailyQuestManager();
		director.Register(new AdManager(new AdManagerStateProvider(), null));
	}
}

/// <summary>
/// Builds an analytics parameter set from live game state at construction time. It copies the
/// master context and the sub-context stack, reads progress from the main level database, and reads
/// the configuration version. The level database's asset bundle filename serves as a database
/// version. Mission fields are filled only when the current mission context is valid.
/// </summary>
public class BasicEvent
{
    private SynetroAnalytics.RequiredParam<int> userLevel;
    private SynetroAnalytics.RequiredParam<string> userProgress;
    private SynetroAnalytics.RequiredParam<int> configVersion;
    private SynetroAnalytics.OptionalParam<string> levelDatabaseVersion;
    private SynetroAnalytics.RequiredParam<int> userLevelHuman;
    private SynetroAnalytics.RequiredParam<int> gateProgress;
    private SynetroAnalytics.OptionalParam<string> gateId;
    private SynetroAnalytics.OptionalParam<bool> isTutorial;
    private SynetroAnalytics.OptionalParam<bool> isHard;
    private SynetroAnalytics.OptionalParam<string> levelContext;
    private SynetroAnalytics.OptionalParam<int> levelId;
    private SynetroAnalytics.OptionalParam<string> missionName;
    private SynetroAnalytics.OptionalParam<string> missionType;
    private SynetroAnalytics.OptionalParam<string> masterFlow;
    private SynetroAnalytics.OptionalParam<string> flowLocation;

    public BasicEvent ()
    {
        this.masterFlow = Analytics.Instance.masterContext.value;
        this.flowLocation = Analytics.Instance.GetSubContextStackAsString ();
        MainLevelDatabase mainLevelDatabase = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase> ();
        // userLevel is the farthest unlocked level index. It is a separate source from the level
        // and gate values read further down.
        this.userLevel = mainLevelDatabase.GetFarthestUnlockedLevelIndex ();
        this.configVersion = Director.Get<Synetro.ConfigurationManager> ().GetVersion ();
        // This value stays "0" when the main level database has no asset bundle info. Otherwise
        // the bundle's filename is reported as the version.
        string databaseVersion = "0";
        AssetBundleManagerBase.AssetBundleInfo assetBundleInfo = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase> ().AssetBundleInfo;
        if (assetBundleInfo != null) {
            databaseVersion = assetBundleInfo.Filename;
        }
        this.levelDatabaseVersion = databaseVersion;
        int out_levelIndex = 0;
        int out_currentInUpdateLevel = 0;
        // Example: if levelIndex comes back as 12 and currentInUpdateLevel as 3, then userProgress
        // is "12.3", userLevelHuman is 12 and gateProgress is 3.
        mainLevelDatabase.GetUserProgressValues (out out_levelIndex, out out_currentInUpdateLevel);
        this.userProgress = string.Format ("{0}.{1}", out_levelIndex, out_currentInUpdateLevel);
        this.userLevelHuman = out_levelIndex;
        this.gateProgress = out_currentInUpdateLevel;
        Analytics.MissionContext missioncontext = Analytics.Instance.missioncontext;
        // When the context is not valid, all seven mission parameters are left unassigned, so an
        // event carries only the progress and config values.
        if (Analytics.Instance.missioncontext.IsValid) {
            this.gateId = missioncontext.GateId;
            this.isHard = missioncontext.IsHard;
            this.isTutorial = missioncontext.IsTutorial;
            this.levelContext = missioncontext.LevelContext;
            this.levelId = missioncontext.LevelId;
            this.missionName = missioncontext.MissionName;
            this.missionType = missioncontext.MissionType;
        }
    }
}

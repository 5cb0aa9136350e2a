/*
 * Runs the tournament map screen: it streams the map dots, places the player's avatar, swaps the
 * background texture by rank, and supplies the dialog sequences that TournamentManager's flow
 * yields through IFlowProvider. When the view appears, StartupSequence runs on startupFiber and
 * passes this view to StartFlow. If the flow fails, it returns to the main map. Otherwise it
 * subscribes to the tournament-ended event, refreshes, and tries to open the highest unlocked
 * level. When the tournament ends, EndSequence runs EndFlow and then repeats the startup.
 * ShowTournamentEnded stores the final rank that ShowReward later reads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Synetro;
public class TournamentMapView : UIView, MapStreamer.IDataProvider, TournamentManager.IFlowProvider {
  [System.Serializable]
  public class RankTexturePath {
    public TournamentRank rank;
    public string path;
  }

  public MapStreamer mapStreamer;
  public UIScrollablePanel scrollPanel;
  public UIResourceQuad background;
  /// <summary>
  /// Searched from the start by GetTexturePath, so the first entry for a rank wins; a rank with no
  /// entry leaves the background as it was.
  /// </summary>
  public RankTexturePath[] rankTexturePaths;

  public MapAvatarController Avatars { get; private set; }

  /// <summary>
  /// One fiber serves both StartupSequence and EndSequence.
  /// </summary>
  private Fibers.Fiber startupFiber = new Fibers.Fiber();
  /// <summary>
  /// Set only at the end of ShowTournamentEnded; ShowReward uses it to look up the prize list and
  /// as the info view's parameter, so it holds its default rank if ShowReward runs first.
  /// </summary>
  private TournamentRank tournamentEndRank;

  #region TournamentManager.IFlowProvider

  /// <summary>
  /// Closes every other view, waits for the tournament-ended dialog to close, then blocks input
  /// while the leaderboard scrolls to the player.
  /// </summary>
  IEnumerator TournamentManager.IFlowProvider.ShowTournamentEnded() {
    UIViewManager.Instance.CloseAll(this);

    UIViewManager.UIViewState vs = UIViewManager.Instance.ShowView<TournamentEndedView>();
    yield return vs.WaitForClose();

    UICamera.DisableInput();
    // The yielded OnExit pairs EnableInput with the earlier DisableInput, so input is tied to the
    // fiber's exit while the leaderboard animation runs.
    yield return new Fibers.Fiber.OnExit(() => {
      UICamera.EnableInput();
    });

    {
      UIViewManager.UIViewState leaderboardVs = UIViewManager.Instance.ShowView<TournamentLeaderboardView>(true);
      var leaderboardView = leaderboardVs.View as TournamentLeaderboardView;

      // Hide the title object.
      leaderboardView.title.gameObject.SetActive(false);

      // Wait for the scroll panel to focus the player.
      yield return leaderboardView.AnimateFocusOfPlayer(750);

      // Wait a bit.
      yield return FiberHelper.Wait(0.3f);

      // Close the view.
      leaderboardVs.View.Close(0);
    }

    UICamera.EnableInput();
    // Replaces the earlier exit callback with an empty one now that input has been re-enabled
    // explicitly.
    yield return new Fibers.Fiber.OnExit(() => {
    });

    // Read after the leaderboard closes and kept for ShowReward.
    tournamentEndRank = TournamentManager.Instance.GetCurrentRank();
  }

  /// <summary>
  /// While the select view is open, each rank change re-skins this map's background; the tutorial
  /// follows only if a tournament was actually joined once the view closes.
  /// </summary>
  IEnumerator TournamentManager.IFlowProvider.JoinNewTournament() {
    UIViewManager.UIViewState selectVs = UIViewManager.Instance.ShowView<TournamentSelectView>();
    (selectVs.View as TournamentSelectView).RankChanged = (r) => {
      this.UpdateBackground(r);
    };
    yield return selectVs.WaitForClose();

    // If the player has selected and joined a tournament, show the tutorial.
    if(TournamentManager.Instance.Cloud.TournamentJoined) {
      UIViewManager.UIViewState vs = UIViewManager.Instance.ShowView<TournamentTutorialView>(SingletonAsset<TournamentSetup>.Instance.tutorialSteps);
      yield return vs.WaitForClose();
    }
  }

  IEnumerator TournamentManager.IFlowProvider.ShowReward(TournamentPrizeConfig prizeGiven) {
    // Find the tier index.
    TournamentRankConfig rankPrizes = TournamentManager.Instance.GetRewardsForTournamentRank(tournamentEndRank);
    // The tier is the prize's position in the rank's prize list, e.g. the second prize gives 1; it
    // picks both the avatar animation and the debriefing message.
    int prizeTier = rankPrizes.Prizes.IndexOf(prizeGiven);

    UICamera.DisableInput();
    yield return new Fibers.Fiber.OnExit(() => {
      UICamera.EnableInput();
    });

    // Show the view.
    UIViewManager.UIViewState vs = UIViewManager.Instance.ShowView<TournamentInfoView>(tournamentEndRank);
    TournamentInfoView infoView = vs.View as TournamentInfoView;
    yield return infoView.AnimateAvatar(prizeTier);
    vs.View.Close(0);

    UICamera.EnableInput();
    yield return new Fibers.Fiber.OnExit(() => {
    });

    // Show debrief message
    TournamentSetup.TutorialStep message = SingletonAsset<TournamentSetup>.Instance.GetDebriefingMessage(prizeTier);
    // A tier with no debriefing message skips the tutorial view entirely.
    if(message != null) {
      UIViewManager.UIViewState debriefingView = UIViewManager.Instance.ShowView<TournamentTutorialView>(
        new List<TournamentSetup.TutorialStep> {
          message
        }
      );
      yield return debriefingView.WaitForClose();
    }
  }

  /// <summary>
  /// Puts no level cap on the streamer from this provider.
  /// </summary>
  int MapStreamer.IDataProvider.MaxAvailableLevel {
    get { return int.MaxValue; }
  }

  #endregion

  /// <summary>
  /// Linear search over rankTexturePaths; returns null when no entry matches the rank.
  /// </summary>
  private RankTexturePath GetTexturePath(TournamentRank rank) {
    foreach(RankTexturePath t in rankTexturePaths) {
      if(t.rank == rank)
        return t;
    }
    return null;
  }

  /// <summary>
  /// Subscribes once at load, so dot clicks route to TryStartDot for the view's lifetime.
  /// </summary>
  protected override void ViewLoad(object[] parameters) {
    mapStreamer.MapDotClicked += this.MapStreamer_MapDotClicked;
    scrollPanel.enabled = false;
  }

  protected override void ViewWillAppear() {
    AudioManager.Instance.SetMusic(SingletonAsset<SoundDatabase>.Instance.menuMusic);

    // The streamer is initialized before the avatars because the avatar retriever reads dot
    // positions from it.
    mapStreamer.Initialize(this);
    Avatars = this.GetComponent<MapAvatarController>();
    Avatars.Initialize(new TournamentAvatarControllerDataRetriever(mapStreamer));
    Avatars.UpdateAllAvatars();

    Analytics.Instance.SetMasterContext(Analytics.MasterContext.Tournament);

    UpdateBackground(TournamentManager.Instance.GetCurrentRank());
  }

  protected override void ViewDidAppear() {
    this.startupFiber.Start(this.StartupSequence());
  }

  private IEnumerator StartupSequence() {
    bool bail = false;
    // The completion callback flips bail when the flow reports failure; it is checked only after
    // the flow finishes.
    yield return TournamentManager.Instance.StartFlow(this, (didSucceed) => {
      bail = !didSucceed;
    });

    if(bail) {
      // Just fade back to the main map.
      UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
    }else{
      // Subscribed only on success; ViewWillDisappear and EndSequence remove it again.
      TournamentManager.Instance.Cloud.TournamentEndedEvent += TournamentEndedHandler;
      UIViewManager.Instance.ShowView<TournamentViewButtons>();

      this.Refresh();

      // Don't try and go to the next level if the player has completed all levels in the tournament.
      int highest = TournamentManager.Instance.GetHighestUnlockedLevel();
      // Example: with 20 levels available, a highest unlocked level of 7 opens dot 7, while a
      // value of 20 starts nothing.
      if(highest < SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<TournamentLevelDatabase>().NumberOfAvailableLevels) {
        this.TryStartDot(highest);
      }
    }
  }

  protected override void ViewWillDisappear() {
    TournamentManager.Instance.Cloud.TournamentEndedEvent -= TournamentEndedHandler;
  }

  /// <summary>
  /// Respawns the dots and avatars and re-reads the rank, so the map matches the current tournament
  /// state.
  /// </summary>
  public void Refresh() {
    mapStreamer.ForceRespawn();
    Avatars.UpdateAllAvatars();

    UpdateBackground(TournamentManager.Instance.GetCurrentRank());
  }

  private void UpdateBackground(TournamentRank rank) {
    RankTexturePath path = this.GetTexturePath(rank);
    if(path == null)
      return;
    background.TextureResource = path.path;
  }

  private void TournamentEndedHandler() {
    // Ignored while any Flow is current, such as a level being played, so the end sequence never
    // starts on top of it.
    if(Flow.Current == null)
      this.startupFiber.Start(this.EndSequence());
  }

  /// <summary>
  /// Unsubscribes before rerunning StartupSequence, which subscribes again on success, so the
  /// handler is never attached twice.
  /// </summary>
  private IEnumerator EndSequence() {
    yield return TournamentManager.Instance.EndFlow(this);
    TournamentManager.Instance.Cloud.TournamentEndedEvent -= TournamentEndedHandler;
    yield return this.StartupSequence();
  }

  private void MapStreamer_MapDotClicked(MapDotBase mapDot) {
    TournamentDot dot = mapDot as TournamentDot;
    // The clicked dot's LevelId is used as the dot id.
    this.TryStartDot(dot.LevelId);
  }

  /// <summary>
  /// The checks run in order: the tournament must be active, at least one life must remain, and the
  /// level must be unlocked. Only the lives check shows a dialog; the other checks return silently.
  /// </summary>
  private void TryStartDot(int dotId) {
    if(!TournamentManager.Instance.Cloud.TournamentActive) {
      return;
    }

    // If we have no lives, show the dialog.
    if(TournamentManager.Instance.Lives <= 0) {
      UIViewManager.Instance.ShowView<NoMoreLivesView>(true);
      return;
    }

    LevelProxy levelProxy = TournamentManager.Instance.GetLevelFromDotId(dotId);

    // If this level is locked, exit.
    if(!levelProxy.IsUnlocked)
      return;

    // Starting the flow makes Flow.Current non-null, which holds back TournamentEndedHandler until
    // it finishes.
    Flow.Start(new TournamentLevelFlow(levelProxy));
  }

  /// <summary>
  /// Adapts the map streamer and the global managers to the avatar interfaces. Only the player's
  /// own avatar is shown here: other avatars are disabled, there is no other-user list, and no user
  /// maps to a dot.
  /// </summary>
  public class TournamentAvatarControllerDataRetriever : MapAvatar.IDataRetriever, MapAvatarController.IDataRetriever {
    private MapStreamer mapStreamer;

    public TournamentAvatarControllerDataRetriever(MapStreamer mapStreamer) {
      this.mapStreamer = mapStreamer;
    }

    #region MapAvatar.IDataRetriever

    FacebookClient MapAvatar.IDataRetriever.FacebookClient {
      get { return Director.Get<FacebookClient>(); }
    }

    #endregion

    #region MapAvatarController.IDataRetriever

    public CloudUser GetCachedMe {
      get { return CloudClient.Instance.CachedMe; }
    }

    public Vector3 GetDotPosition(int dotIndex) {
      Vector3 pos;
      mapStreamer.TryGetDotPosition(dotIndex, out pos);
      return pos;
    }

    public int GetDotIndexForCloudUser(CloudUser cloudUser) {
      return -1;
    }

    /// <summary>
    /// A null user, or a friend with no settings, counts as non-VIP.
    /// </summary>
    public bool GetVIPStatusForCloudUser(CloudUser cloudUser) {
      if(cloudUser == null)
        return false;

      PublicUserSettings friendSettings = UserSettingsManager.GetFriend<PublicUserSettings>(cloudUser);
      return friendSettings != null && friendSettings.UserIsVip;
    }

    public bool IsPlayerVIP {
      get { return VipManager.Instance.UserIsVip(); }
    }

    public AnimationCurve GetMovementCurve {
      get { return SingletonAsset<MapVisualSettings>.Instance.avatarMoveCurve; }
    }

    public int GetFarthestUnlockedLevel {
      get { return TournamentManager.Instance.GetHighestUnlockedLevel(); }
    }

    public bool CanShowOtherAvatars {
      get { return false; }
    }

    public List<CloudUser> GetOtherUsers {
      get { return null; }
    }

    public Transform GetAvatarRoot {
      // Avatars are parented to the scroll root of the streamer's panel, so they scroll together
      // with the map.
      get { return mapStreamer.GetComponent<UIScrollablePanel>().ScrollRoot; }
    }

    public int GetMaxAllowedAvatarsPerDot {
      get { return -1; }
    }

    #endregion
  }
}

/*
 * Drives the main level map screen. On load and on appearing it subscribes to game, settings,
 * session, social and leaderboard events and places the player avatar and map crates; the
 * disappear callbacks undo those subscriptions. A fiber-based startup sequence waits for running
 * flows, shows a crash notice, a review prompt or an interstitial, then hands control to the map
 * popup manager, whose provider animates the avatar's progress. Level taps and popup results go
 * through TryOpenLevel, which checks unlock state and lives before it opens a gate view, a normal
 * level flow or a story flow.
 */
using Fibers;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PuzzleGame;
using PuzzleGame.CoreAnimation;
using WelteRel.Puzzle.Utils;
using Synetro;
using UnityEngine;

public class MainMapView : MapView
{
	/// <summary>
	/// Invoked at the end of StartupSequence with the popup result's flowBroken flag. It is skipped
	/// when nothing is subscribed.
	/// </summary>
	public Action<bool> StartupFlowFinished;

	/// <summary>
	/// Set only when a cloud sync arrives while the startup fiber is still running. The fiber's
	/// exit handler reads it, clears it and refocuses the map.
	/// </summary>
	private bool cloudSettingsWasSyncronized;

    /// <summary>
    /// Static, so it applies to every instance. When true, ViewLoad leaves the current music
    /// playing.
    /// </summary>
    public static bool dontStartMusic;

	/// <summary>
	/// Starts true and is cleared by both disappear callbacks. After the view has disappeared once,
	/// StartupSequence no longer opens levelToShowAtStartup.
	/// </summary>
	private bool openLevelWhenReturning = true;

	public MainMapView()
	{
	}

	public MapCrateController MapCrateController { get; private set; }

	protected override string LevelType { get { return "normal"; } }

	/// <summary>
	/// The three manager subscriptions made here are removed in ViewDidDisappear, not
	/// ViewWillDisappear.
	/// </summary>
	protected override void ViewLoad(object[] parameters)
	{
		base.ViewLoad(parameters);
        if (!dontStartMusic)
        {
            AudioManager.Instance.SetMusic(SingletonAsset<SoundDatabase>.Instance.menuMusic, true);
        }
		GameEventManager.Instance.OnGameEvent += HandleGameEvent;
		// A pending level database bundle is applied before the view starts reading the main level
		// database.
		UpdateNewLevelDatabaseIfAvailable();
		UserSettingsManager.Instance.SettingsSynced += UserSettingsSyncedHandler;
		GameSessionManager.Instance.NewSessionStarted += TryStartStartupSequence;
		Director.Get<AdManager>().InitializeIfEnabled();
	}

	/// <summary>
	/// The handlers added here are removed again in ViewWillDisappear.
	/// </summary>
	protected override void ViewWillAppear()
	{
		base.ViewWillAppear();
		Analytics.Instance.SetMasterContext(Analytics.MasterContext.Main);
		SpecialOffersManager.Instance.VerifyOffersForDownload();
		StarTournamentManagerBase.Instance.TryToJoin();
		RequestControl.isInterstitialEnabled = true;
		ScrollPanel.pixelPerfectCamera = ViewCamera;

		
		RespawnLevelRushPresents();
		FeatureManager.Instance.onFeatureEnded += OnFeatureEnded;
		Director.Get<FacebookClient>().FacebookLogout += UpdateAllAvatars;
		Director.Get<FacebookClient>().FacebookLogin += HandleFacebookLogin;
		LeaderboardManager.Instance.CachedCloudScoresChanged += UpdateAll;

		// Update the player avatar and map crates after most of the Awake() calls have already been called  
		var playerAvatarMapLocation = GetComponent<PlayerAvatarMapLocation>();
		playerAvatarMapLocation.Initialize(GetMapAvatarDataRetriever());
		// A new controller is built on every appearance. UpdateAll and FocusMapOnFarthestLevel
		// dereference it, so they rely on this having run first.
		MapCrateController = new MapCrateController(this);
		MapCrateController.RefreshMapCrates(didProgress);
	}

	protected override void ViewWillDisappear()
	{
		base.ViewWillDisappear();
		// HandleFacebookLogin may have added this one-shot handler without a sync having fired
		// yet, so it is removed here as well.
		UserSettingsManager.Instance.SettingsSynced -= RefreshPositionAfterLoginSync;
		FeatureManager.Instance.onFeatureEnded -= OnFeatureEnded;
		openLevelWhenReturning = false;
		Director.Get<FacebookClient>().FacebookLogout -= UpdateAllAvatars;
		Director.Get<FacebookClient>().FacebookLogin -= HandleFacebookLogin;
		LeaderboardManager.Instance.CachedCloudScoresChanged -= UpdateAll;
	}

	/// <summary>
	/// With focusFarthest false, the avatar is drawn one level behind the farthest unlocked level;
	/// for example, farthest 12 puts it at 11. With true, -1 is passed instead. The camera targets
	/// levelToShowAtStartup when it is valid, otherwise the farthest unlocked index.
	/// </summary>
	private void FocusCameraOnAvatar(bool focusFarthest)
	{
		int focusIndex = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelProxy().Index;
        
		if (!focusFarthest)
        {
            mapAvatarController.UpdatePlayerAvatar(focusIndex - 1);
        }
        else
        {
            mapAvatarController.UpdatePlayerAvatar(-1);
        }
        
        mapStreamer.FocusCameraOnLevel(levelToShowAtStartup.IsValid ? levelToShowAtStartup.Index : focusIndex);
		mapStreamer.ForceRespawn();
	}

	protected override void ViewDidAppear()
	{
		base.ViewDidAppear();
		// Paired with the removal in ViewDidDisappear.
		Director.Get<CloudSynchronizer>().OnSynchronized += HandleCloudSynchronized;
	}

	protected override void ViewDidDisappear()
	{
        base.ViewDidDisappear();
		GameEventManager.Instance.OnGameEvent -= HandleGameEvent;
		UserSettingsManager.Instance.SettingsSynced -= UserSettingsSyncedHandler;
		GameSessionManager.Instance.NewSessionStarted -= TryStartStartupSequence;
		Director.Get<CloudSynchronizer>().OnSynchronized -= HandleCloudSynchronized;
		// ViewWillAppear turns interstitials back on.
		RequestControl.isInterstitialEnabled = false;
		openLevelWhenReturning = false;
	}

	/// <summary>
	/// LevelDot is checked first. A dot carrying neither component is ignored.
	/// </summary>
	protected override void HandleScrollPanelClicked(MapDotBase mapDot)
	{
		var levelDot = mapDot.GetComponent<LevelDot>();
		var gateDot = mapDot.GetComponent<GateDot>();

		if (levelDot != null)
		{
			TryOpenLevel(levelDot.Level);
		}
		else if (gateDot != null)
		{
			TryOpenLevel(gateDot.Level);
		}
	}

	private void HandleGameEvent(GameEvent e)
	{
        // Only gate completions refresh the map.
        if (e.type == GameEvent.Type.GATE_COMPLETED)
        {
            RefreshMap();
        }
	}

	public void RefreshMap()
	{
        mapStreamer.ForceRespawn();
        mapAvatarController.UpdateAllAvatars();
        GateManager.Instance.UpdateGate();
	}

	private void OnFeatureEnded(FeatureManager.FeatureScheduleInfo featureScheduleInfo)
	{
		if (featureScheduleInfo.Name == "level-rush")
        {
            ((LevelRushManager)LevelRushManagerBase.Instance).DestroyAllPresents();
        }
	}

	private void HandleCloudSynchronized()
	{
		// Syncs that arrive outside a running startup sequence are ignored by this handler.
		if (startupSequenceFiber != null && !startupSequenceFiber.IsTerminated)
		{
			cloudSettingsWasSyncronized = true;
		}
	}

	// Use this when the avatar's position can't be determined by the LevelDbName
	private void FocusMapOnFarthestLevel()
    {
        mapStreamer.ForceRespawn();
        FocusCameraOnAvatar(true);
        mapAvatarController.UpdateOtherAvatars(-1);
        MapCrateController.RefreshMapCrates(false);
	}

	/// <summary>
	/// True when a level is queued for startup, when the last level played was a gate and progress
	/// was made, or when the farthest unlocked index is 0 or below.
	/// </summary>
	bool WillShowLevelStartView()
	{
		return levelToShowAtStartup.IsValid
			|| (lastLevelPlayedType == "gate" && didProgress)
			|| SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelIndex() <= 0;
	}

	protected override IEnumerator StartupSequence()
	{
		// Taps are blocked while the sequence runs. The OnExit handler adds the click handler back
		// even if the fiber is terminated early, and refocuses first if a cloud sync arrived
		// meanwhile.
		mapStreamer.MapDotClicked -= HandleScrollPanelClicked;
        yield return new Fiber.OnExit(delegate()
			{
                if (cloudSettingsWasSyncronized)
                {
					cloudSettingsWasSyncronized = false;
					FocusMapOnFarthestLevel();
                }
                mapStreamer.MapDotClicked += HandleScrollPanelClicked;
			});

		// Polls once per frame until no Flow is active.
		while (Flow.Current != null)
		{
			yield return null;
		}

		if (UserCareManager.Instance.CrashedInLastSession)
		{
			var vs = UIViewManager.Instance.ShowView<MessageBoxView>(L.Get("Whoops!"), L.Get("Looks like Bee Brilliant Blast crashed the last time you played. But don't worry, we have returned any coins and boosters you might have lost!"), L.Get("OK"));
			yield return vs.WaitForClose();
			UserCareManager.Instance.ResetCrashCheck();
		}

		bool askForReviewShown = false;
		// Stays -1 when no progress was made this visit.
		int unlockedLevelId = -1;

		if (didProgress)
		{
			unlockedLevelId = PlayerState.FarthestUnlockedLevelIndex;

			yield return Director.Get<ReviewManager>().MarkRun(x =>
				{
					askForReviewShown = x;
				});
		}

		// The scene interstitial is shown only when no review prompt appeared, so the player never
		// gets both.
		if (!askForReviewShown)
		{
			yield return Director.Get<AdManager>().ShowSceneTransitionInterstitial();
		}

		yield return MapPopupManager.Instance.Run(new PopupManagerProvider(this), WillShowLevelStartView(), unlockedLevelId);

		// A level opens only if the popups allow it, the view has not disappeared since it loaded,
		// and a startup level is set.
		if (MapPopupManager.Instance.popupResult.shouldShowLevelStartView && openLevelWhenReturning)
		{
			if (levelToShowAtStartup.IsValid)
			{
				TryOpenLevel(levelToShowAtStartup);
			}
		}
		if (StartupFlowFinished != null)
		{
			StartupFlowFinished(MapPopupManager.Instance.popupResult.flowBroken);
		}
	}

	/// <summary>
	/// Supplies the popup manager with the progress animation and popup configuration for this
	/// view.
	/// </summary>
	class PopupManagerProvider : MapPopupManager.IPopupManagerProvider
	{
		readonly MainMapView mainMapView;

		public PopupManagerProvider(MainMapView mainMapView)
		{
			this.mainMapView = mainMapView;
		}

		public IEnumerator AnimateProgress()
        {
			// Nothing is animated once every level is complete.
			if (mainMapView.allLevelsCompleted)
			{
				yield break;
			}

            // The OnExit handler is registered before input is disabled, so input comes back even
            // if the fiber is killed mid-animation.
            yield return new Fiber.OnExit(UICamera.EnableInput);

            UICamera.DisableInput();
            LevelProxy proxy = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelProxy();
            // Walks the avatar from the previous level to the farthest unlocked one, then unlocks
            // any map crate there.
            yield return mainMapView.MovePlayerAvatar(proxy.PreviousLevel, proxy);
            yield return mainMapView.MapCrateController.UnlockMapCrateAtLevel(proxy);
        }

		public MapPopupManager.PopupConfig PopupConfig { get { return ConfigurationManager.Get<MapPopupManager.PopupConfig>(); } }
	}

	public void TryOpenLevel(LevelProxy level)
	{
		// Runs the check as a pooled fiber, so click and popup handlers do not have to be
		// coroutines.
		FiberCtrl.Pool.Run(TryOpenLevelCr(level), false);
	}

	protected IEnumerator TryOpenLevelCr(LevelProxy level)
	{
		MainLevelDatabase mainDatabase = level.LevelCollection as MainLevelDatabase;

		// Levels from other databases skip the unlock check.
		if (mainDatabase != null)
		{
			// With farthest unlocked 12, tapping level 13 exits here without any message.
			if (level.Index > mainDatabase.GetFarthestUnlockedLevelProxy().Index)
			{
				yield break;
			}
		}

		// Lives are checked again after the view closes, so lives gained while it was open still
		// let the level start.
		if (InventoryManager.Instance.Lives <= 0)
		{
			UIViewManager.UIViewState vs = UIViewManager.Instance.ShowView<NoMoreLivesView>();
			yield return vs.WaitForClose();
		}


		if (InventoryManager.Instance.Lives > 0)
		{
			if (level.LevelMetaData is GateMetaData)
			{
				// Only the current gate opens GateView. Other gate levels do nothing.
				if (GateManager.Instance.GetCurrentGate() == level)
				{
					UIViewManager.Instance.ShowView<GateView>();
				}
			}
			else if (level.LevelMetaData is NormalLevelMetaData)
			{
                // Index 0 starts the story flow. Every later normal level starts a
                // NormalLevelFlow.
                if (level.Index > 0)
                {
                    Flow.Start(new NormalLevelFlow(level, false));
                }
                else
                {
                    Flow.Start(new StoryFlow(level));
                }
			}
		}
	}

	private void UserSettingsSyncedHandler(UserSettingsManager mgr)
	{
        RefreshMap();
		
		// Stored in the inherited levelToFocus. The camera still prefers levelToShowAtStartup when
		// it is valid.
		levelToFocus = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelProxy();
		mapStreamer.FocusCameraOnLevel(levelToShowAtStartup.IsValid ? levelToShowAtStartup.Index : levelToFocus.Index);

		RespawnLevelRushPresents();
	}

	private void RespawnLevelRushPresents()
	{
        ((LevelRushManager)LevelRushManagerBase.Instance).DestroyAllPresents();
        LevelRushManagerBase.Instance.SpawnPresentsIfNeeded();
    }

	private void TryStartStartupSequence()
	{
		// If there is a view open, and that view is not of the main map, don't try to run the startup sequence, the MapPopupFlow will make that happen when closing that view.
		if (UIViewManager.Instance.TopLayer.View == this || UIViewManager.Instance.TopLayer.View == UIViewManager.Instance.FindView<MainMapButtonsView>())
		{
			// When another view is on top or the sequence is still running, the new session is
			// handed to the popup manager instead.
			if (startupSequenceFiber.IsTerminated)
			{
				RunStartupSequence();
				return;
			}
		}
		MapPopupManager.Instance.ConsumeNewSession();
	}

	/// <summary>
	/// A pending bundle is consumed once, then both level databases and maps are rebuilt from it.
	/// </summary>
	void UpdateNewLevelDatabaseIfAvailable()
	{
		if (Director.Get<AssetBundleManager>().HasPendingNewLevelDatabaseBundle)
		{
			var levelDatabaseBundle = Director.Get<AssetBundleManager>().ConsumePendingLevelDatabaseBundle();
			SingletonAsset<MapsAndLevelsBundle>.Instance.UpdateLevelDatabasesFromAssetBundle(levelDatabaseBundle);
			SingletonAsset<MapsAndLevelsBundle>.Instance.UpdateMapsFromAssetBundle(levelDatabaseBundle, Analytics.Instance);
		}
	}

	protected override LevelProxy FarthestUnlockedLevel
	{
		get
		{
			return SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelProxy();
		}
	}

	protected override LevelProxy FarthestCompletedLevel
	{
		get
		{
			return SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestCompletedLevelProxy();
		}
	}

	protected override void OnAndroidBackButton()
	{
		// The Android back button restarts the boot flow.
		Flow.Start(new BootFlow());
	}

	protected override UIViewManager.UIViewState ShowNoMoreLivesView()
	{
		return UIViewManager.Instance.ShowView<NoMoreLivesView>();
	}

	protected override IEnumerator ShowCrossPromotionView()
	{
		yield return CrossPromotionManager.Instance.ShowPopup(false, "OutOfLives");
	}

	protected override UIViewManager.UIViewState ShowMapButtonView()
	{
		return UIViewManager.Instance.ShowView<MainMapButtonsView>();
	}

	protected override MapStreamer.IDataProvider GetMapStreamerDataProvider
	{
		get
		{
			return SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>();
		}
	}

	protected override MapAvatarController.IDataRetriever GetMapAvatarDataRetriever()
	{
		// The lambda rereads the farthest unlocked index on every call, so later unlocks are
		// reflected.
		return new MapAvatarControllerDataRetriever(mapStreamer, () =>
				SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelIndex());
	}

    protected void HandleFacebookLogin()
    {
        // A one-shot subscription: RefreshPositionAfterLoginSync removes itself on the next
        // settings sync.
        UserSettingsManager.Instance.SettingsSynced += RefreshPositionAfterLoginSync;    
    }
	
	public override void UpdateAll()
	{
		base.UpdateAll();
		var playerAvatarMapLocation = GetComponent<PlayerAvatarMapLocation>();
		playerAvatarMapLocation.UpdatePlayerAvatar();		

		// Crates are refreshed with false here, unlike ViewWillAppear, which passes didProgress.
		MapCrateController.RefreshMapCrates(false);
	}

	private void RefreshPositionAfterLoginSync(UserSettingsManager userSettingsManager)
	{
		UserSettingsManager.Instance.SettingsSynced -= RefreshPositionAfterLoginSync;
		// ReferenceEquals bypasses Unity's overloaded null check, so this only tests for a true
		// null reference, not a destroyed object.
		if (!ReferenceEquals(gameObject, null))
		{
			OnFacebookLoginSync();
			UpdateAll();
			RefocusCamera();
		}
	}

}

/*
 * Runs one level's screen. ViewLoad hands the level session to the booster bar and to both
 * layouts. ViewWillAppear builds the board, starts the turn logic and runs the intro flow on the
 * view's fiber. That flow plays the intro, then either starts the tutorial or resolves starting
 * boosters and shows the objective view. Later state changes of the session drive the same fiber
 * into the goal, out-of-moves or no-possible-moves flows, which end the session and close the view
 * unless a continue sets it back to Playing. The aspect ratio picks the portrait or landscape
 * layout, which supplies the score bar and the board's size reference.
 */
using UnityEngine.SocialPlatforms;
using UnityEngine;
using System;
using System.Collections.Generic;
using Fibers;
using System.Collections;

public class GameView : UIView
{
	/// <summary>
	/// Reads activeLayout, which is null until OnScreenSizeChanged has picked a layout during
	/// ViewWillAppear.
	/// </summary>
	public ScoreBar ScoreBar { get { return activeLayout.ScoreBar; } }
	public BoosterBar BoosterBar { get { return boosterBar.GetInstance<BoosterBar>(); } }
	public GameBoard Board { get { return board; } }

	[SerializeField] private GameBoard board;
	[SerializeField] private UIInstantiator portraitLayout;
	[SerializeField] private UIInstantiator landscapeLayout;
	[SerializeField] private UIInstantiator boosterBar;
	private LevelSession levelSession;
	private AwesomeMessageEvaluator awesomeMessageEvaluator;
	private GameViewLayout activeLayout;

	/// <summary>
	/// The view's main fiber. It runs the intro flow first and later at most one end-of-level flow,
	/// because HandleSessionStateChanged only starts a flow once this fiber is terminated.
	/// </summary>
	Fiber fiber = new Fiber();



	protected override void ViewLoad(object[] parameters)
	{
		// parameters[0] must be the LevelSession; any other type makes the cast throw.
		levelSession = (LevelSession)parameters[0];
		levelSession.Initialize(board);

		var achievementsListener = new AchievementsLevelSessionListener();
		achievementsListener.Initialize(levelSession);

		// Besides the case in the trailing comment, boosters are also allowed while the current
		// tutorial step is one dismissed by using a booster.
		BoosterBar.Initialize(
			levelSession.GetAvailableIngameBoostersForThisLevel(),
			levelSession,
			() => levelSession.Tutorial.CurrentStep == null || levelSession.Tutorial.CurrentStep.dismissType == TutorialStep.DismissType.UseBooster // Booster can be used after tutorial has finished showing
		);

		// Both layouts are initialized up front, so a later orientation switch only needs Disable
		// and Enable.
		portraitLayout.GetInstance<GameViewLayout>().Initialize(levelSession, BoosterBar, PauseButtonClicked);
		landscapeLayout.GetInstance<GameViewLayout>().Initialize(levelSession, BoosterBar, PauseButtonClicked);

		AudioManager.Instance.SetMusic(SingletonAsset<SoundDatabase>.Instance.gameMusic, persistOnSceneLoad: true);
	}

	protected override void ViewUnload()
	{
		Director.Get<CloudSynchronizer>().SyncCloud();

		board.Clear();

		// Removes the tutorial handler in case the view closes before the tutorial reached a null
		// step; removing an absent handler from a C# event does nothing.
		levelSession.Tutorial.ChangedStep -= TryStartResolvingStartingBoostersAfterTutorial;
		awesomeMessageEvaluator.End();
	}

	protected override void ViewWillAppear()
	{
		// Created here and ended in ViewUnload, so unloading expects the view to have appeared
		// first.
		awesomeMessageEvaluator = new AwesomeMessageEvaluator(levelSession, gameObject.layer);

		// Board visuals go on the background view's layer when that view exists, otherwise on this
		// view's own layer.
		int visualObjectLayer;
		var gameBackgroundView = UIViewManager.Instance.FindView<GameBackgroundView>();
		if(gameBackgroundView != null)
		{
			visualObjectLayer = gameBackgroundView.gameObject.layer;
		}
		else
		{
			visualObjectLayer = gameObject.layer;
		}

		board.Initialize(levelSession, visualObjectLayer);
		BoardEstablishAnimation.Prepare(board);

		levelSession.TurnLogic.BeginLevel();

		levelSession.StateChanged += HandleSessionStateChanged;
		levelSession.DetectedNoPossibleMoves += Director_Session_DetectedNoPossibleMoves;

		// Keeps the screen awake during play; PauseButtonClicked sets it back to the system
		// setting.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		fiber.Start(ResolveBoostsAndObjective());

		// Called once directly so a layout is active and the board fitted before any screen-change
		// event arrives.
		OnScreenSizeChanged();
		UIViewManager.Instance.OnScreenChanged += OnScreenSizeChanged;
	}

	private void Director_Session_DetectedNoPossibleMoves(List<BoardShuffler.ShuffleAnimationInfo> shuffleInfos)
	{
		// With moves left the shuffle is animated on the main fiber; with none,
		// ReflectShuffleState is called instead and nothing is animated.
		if(levelSession.MovesLeft > 0)
		{
			fiber.Start(BoardShuffler.AnimateShuffling(board, shuffleInfos));
		}
		else
		{
			BoardShuffler.ReflectShuffleState(shuffleInfos);
		}
	}

	IEnumerator ResolveBoostsAndObjective()
	{
		// Input stays off through the fade, the wait for the board and the intro, and is turned
		// back on once the intro fiber has finished.
		UICamera.DisableInput();

        yield return UIViewManager.Instance.WaitForFadeUp();

		// Temporarily postpone until the level grid instantiator has finished its thing
		while(!board.BoardIsBuilt)
		{
			yield return null;
		}

		// A manual-bucket fiber stepped by hand in the loop below. After the first tap, skip stays
		// true and the loop steps the intro without yielding, so the rest of the animation runs
		// within the current frame.
		var introFiber = new Fiber(FiberBucket.Manual);
		introFiber.Start(BoardEstablishAnimation.PlayIntroAnimation(board));

		bool skip = false;
		while(introFiber.Step())
		{
			if(Input.GetMouseButtonDown(0))
			{
				skip = true;
			}

			if(!skip)
			{
				yield return null;
			}
		}

		UICamera.EnableInput();

		// With a tutorial, starting boosters wait for the ChangedStep handler; without one they
		// resolve here and the objective view follows.
		if(levelSession.Tutorial.HasSteps)
		{
			levelSession.Tutorial.Begin();

			levelSession.Tutorial.ChangedStep += TryStartResolvingStartingBoostersAfterTutorial;
		}
		else
		{
			yield return ResolveStartingBoosters();

			levelSession.SetObjectiveViewVisible(true);
			var vs = UIViewManager.Instance.ShowView<LevelObjectiveView>(new LevelObjectiveView.SetupParameters { levelSession = levelSession, onClosed = () => levelSession.SetObjectiveViewVisible(false) });
			yield return vs.WaitForClose();
			// Any closing result other than Close counts as a free gift; wasBought is true only
			// for FreeGiftBought.
			bool didReceiveFreeGift = ((LevelObjectiveView.ClosingResult)vs.ClosingResult) != LevelObjectiveView.ClosingResult.Close;
			if(didReceiveFreeGift)
			{
				bool wasBought = ((LevelObjectiveView.ClosingResult)vs.ClosingResult) == LevelObjectiveView.ClosingResult.FreeGiftBought;
				yield return FreebieLogic.ResolveFreeGift(wasBought, levelSession, this);
			}
		}

		// Reached on both branches, so the idle countdown also starts while the tutorial is
		// running.
		board.StartIdleCountdown();
	}

	IEnumerator ResolveStartingBoosters()
	{
		UICamera.DisableInput();
		// Registers UICamera.EnableInput to run when this coroutine exits, pairing the
		// DisableInput above.
		yield return new Fiber.OnExit(UICamera.EnableInput);

		// Wait for gravity to come to a stop
		while(levelSession.TurnLogic.IsResolving)
		{
			yield return null;
		}

		// Boosters resolve one after another in list order, and each non-free booster consumes one
		// inventory unit first.
		foreach(var b in levelSession.StartingBoosters)
		{
			if(!b.isFree)
			{
				Synetro.InventoryManager.Instance.Consume(b.id, 1, "LevelStarted");
			}

			yield return BoosterLogic.ResolveBooster(b.id, levelSession, this);
		}
	}

	/// <summary>
	/// A null step means the tutorial has ended. The handler unsubscribes itself first so starting
	/// boosters resolve once, and they run on the shared pool rather than on the view's fiber.
	/// </summary>
	private void TryStartResolvingStartingBoostersAfterTutorial(TutorialStep currentStep)
	{
		// Wait until the tutorial has finished
		if(currentStep != null)
			return;

		levelSession.Tutorial.ChangedStep -= TryStartResolvingStartingBoostersAfterTutorial;

		FiberCtrl.Pool.Run(ResolveStartingBoosters());
	}

	protected override void ViewWillDisappear()
	{
		fiber.Terminate();
		UnhookLevelSessionListener();
		levelSession.DetectedNoPossibleMoves -= Director_Session_DetectedNoPossibleMoves;
		UIViewManager.Instance.OnScreenChanged -= OnScreenSizeChanged;
	}

	public void UnhookLevelSessionListener()
	{
		levelSession.StateChanged -= HandleSessionStateChanged;
	}

	void EndSession()
	{
		levelSession.End();
	}

	/// <summary>
	/// While the fiber is still running, state changes are ignored; for example a goal reached
	/// during the intro flow starts no flow.
	/// </summary>
	void HandleSessionStateChanged(LevelSession session)
	{
		if(!fiber.IsTerminated)
			return;

		// Some things may have changed
		switch (session.State)
		{
			case LevelSession.SessionState.GoalReached:
				fiber.Start(GoalAchieved());
				break;

			// Both states share OutOfMoves, which checks BombsTimedOut itself to detonate bombs.
			case LevelSession.SessionState.NoMoreMoves:
			case LevelSession.SessionState.BombsTimedOut:
				fiber.Start(OutOfMoves());
				break;

			case LevelSession.SessionState.NoPossibleMoves:
				fiber.Start(NoPossibleMoves());
				break;

			default:
				break;
		}
	}

	void OnScreenSizeChanged()
	{
		float aspectRatio = UIViewManager.Instance.CurrentAspectRatio;
		// A CurrentAspectRatio of 1.5 selects portraitLayout and 0.75 selects landscapeLayout;
		// exactly 1 counts as portrait.
		bool usePortraitLayout = aspectRatio >= 1;

		portraitLayout.gameObject.SetActive(usePortraitLayout);
		landscapeLayout.gameObject.SetActive(!usePortraitLayout);

		// The previous layout's score bar is uninitialized before Enable initializes the new one.
		// This also happens when the same layout is picked again.
		if(activeLayout != null)
		{
			activeLayout.Disable();
		}

		activeLayout = usePortraitLayout ? portraitLayout.GetInstance<GameViewLayout>() : landscapeLayout.GetInstance<GameViewLayout>();
		activeLayout.Enable();
		board.FitToEnclosingElement(activeLayout.BoardSizeReference);
    }

	IEnumerator GoalAchieved()
	{
		UICamera.DisableInput();

		while(DropLogic.IsDropping) // Wait until no piece is in motion
		{
			yield return null;
		}

		AudioManager.Instance.SetMusic(null, persistOnSceneLoad: true);

		SingletonAsset<SoundDatabase>.Instance.gameComplete.Play();
		// Gameplay input stays off from here until the session is marked Completed.
		yield return BoardEstablishAnimation.PlayVictoryAnimation(GameBoard.Instance);

		// Level complete
		var vs = UIViewManager.Instance.ShowView<InfoSlideInView>(L.Get("Level Complete"));
		yield return vs.WaitForClose();



		// Extra moves aftermath

		yield return AfterMathBase.ActivateRemainingPowerBees(levelSession);

		// Leftover moves start the aftermath. InAftermath is set before the clusters refresh, and
		// the score bar is passed as a lambda so it follows whichever layout is active when read.
		if(levelSession.MovesLeft > 0)
		{
			SingletonAsset<SoundDatabase>.Instance.bonusBuzz.Play();

			var afterMathBadge = UIViewManager.Instance.ShowView<AfterMathView>();
			levelSession.InAftermath = true;

			board.RefreshPieceClusters();

			yield return afterMathBadge.WaitForClose();

			var aftermath = new AftermathAllAtOnce();
			yield return aftermath.Run(levelSession, () => activeLayout.ScoreBar);
		}
		
		// Completion order: set state, end the session, restore input, then clear saved items and
		// close after half a second.
		levelSession.SetState(LevelSession.SessionState.Completed);
		EndSession();

		UICamera.EnableInput();

		GotoResultView();

		UserCareManager.Instance.ClearSavedItems();

		// The fly-out effect is spawned only for levels from MainLevelDatabase.
		if(levelSession.Level.LevelCollection is MainLevelDatabase)
		{
			EffectPool.Instance.SpawnEffect("CompanionBeeFlyOut", Vector3.back * 10, 25);
		}

		yield return FiberHelper.Wait(0.5f); // Let everything settle down a bit

		Close(0);
	}

	private SpecialOfferConfig SpecialOfferConfig { get { return Synetro.ConfigurationManager.Get<SpecialOfferConfig>(); } }

	private bool IsInDistress()
	{
		// Example: with a threshold of 3, the third consecutive failure on this level counts as
		// distress.
		return levelSession.GetContinuousFailsForThisLevel() >= SpecialOfferConfig.SpecialContinueNeedToFailXTimes;
	}

	private bool ShowSpecialContinueOffer()
	{
		if(!IsInDistress())
		{
			return false;
		}

		if(SpecialOfferConfig.SpecialContinueProbability == 0)
		{
			return false;
		}

		if(levelSession.Level.IsCompleted)
		{
			return false;
		}

		if(!SynetroPlayerPrefs.GetBool("SpecialContinueOfferDidShow", false))
		{
			SynetroPlayerPrefs.SetBool("SpecialContinueOfferDidShow", true);
			return true;
		}

		return UnityEngine.Random.value < Mathf.Clamp(SpecialOfferConfig.SpecialContinueProbability * 0.01f, 0, 1);
	}

	IEnumerator OutOfMoves()
	{
		// A one-second pause with input off before the out-of-moves view appears.
		UICamera.DisableInput();

		yield return FiberHelper.Wait(1f);

		UICamera.EnableInput();

		UIViewManager.UIViewState vs;
		// Out of moves
		if (ShouldShowSpecialContinue())
		{
			vs = UIViewManager.Instance.ShowView<SpecialOutOfMovesView>(levelSession, GetRandomUnusedBoosterForSpecialContinueOffer());
		}
		else
		{
            vs = UIViewManager.Instance.ShowView<OutOfMovesView>(levelSession);
		}
			
		yield return vs.WaitForClose();

		// Invoke special continue booster
		if (vs.ClosingResult is InventoryItem)
		{
			string additionalItem = (string)(InventoryItem)vs.ClosingResult;

			if(additionalItem != null)
			{
				yield return BoosterLogic.ResolveBooster((InventoryItem)"BoosterExtraMoves", levelSession, this);
				yield return new WaitForSeconds(1);
				yield return BoosterLogic.ResolveBooster((InventoryItem)additionalItem, levelSession, this);
				levelSession.SetState(LevelSession.SessionState.Playing);
				yield break;
			}
		}

		// Invoke adding more moves
		if(((OutOfMovesView.ClosingResult)vs.ClosingResult) == OutOfMovesView.ClosingResult.IncreaseMovesPressed)
		{
			yield return BoosterLogic.ResolveBooster((InventoryItem)"BoosterExtraMoves", levelSession, this);
			levelSession.SetState(LevelSession.SessionState.Playing);
			yield break;
		}

		// Detonate all bombs not yet exploded
		if(levelSession.State == LevelSession.SessionState.BombsTimedOut)
		{
			foreach(var bomb in board.ActivePieceTypes<TimeBomb>())
			{
				if(bomb.TurnsLeft <= 0)
				{
					EffectPool.Instance.SpawnEffect("TimebombBlast", bomb.transform.position, gameObject.layer);
				}
            }

			yield return FiberHelper.Wait(0.5f);
		}

		// Every remaining path fails the level and closes with Exit.
		levelSession.SetState(LevelSession.SessionState.Failed);
		EndSession();

		// Bail
		Close(FlowHelper.PostLevelAction.Exit);
	}

	IEnumerator NoPossibleMoves()
	{
		// Maybe there is a turn resolution in progress right now?
		while(levelSession.TurnLogic.IsResolving)
		{
			yield return null; // Wait until done
		}

		// The level fails only after any turn resolution in progress has finished.
		levelSession.SetState(LevelSession.SessionState.Failed);
		EndSession();

		// Bail
		Close(FlowHelper.PostLevelAction.Exit);
	}

	/// <summary>
	/// Checks, in order: distress, a non-zero probability, the level not yet completed, and
	/// available boosters. The very first time, the pref is unset, so it is set and the offer shows
	/// regardless of probability. After that, the probability is read as a percent and clamped, so
	/// 25 gives a 0.25 chance and 150 gives 1.
	/// </summary>
	private bool ShouldShowSpecialContinue()
	{
		if(!IsInDistress())
		{
			return false;
		}

		SpecialOfferConfig currentConfig = Director.Get<Synetro.ConfigurationManager>().GetConfig<SpecialOfferConfig>();

		if(currentConfig.SpecialContinueProbability == 0)
		{
			return false;
		}

		if(levelSession.Level.IsCompleted)
		{
			return false;
		}

		if(UnusedBoostersForCurrentLevel().Count == 0)
		{
			return false;
		}

		if(!SynetroPlayerPrefs.GetBool("SpecialContinueOfferDidShow", false))
		{
			SynetroPlayerPrefs.SetBool("SpecialContinueOfferDidShow", true);
			return true;
		}

		return UnityEngine.Random.value < Mathf.Clamp(currentConfig.SpecialContinueProbability * 0.01f, 0, 1);
	}

	private List<InventoryItem> UnusedBoostersForCurrentLevel()
	{
		// BoosterBomb is always listed, then BoosterMagic and BoosterBeecasso when unlocked, in
		// that order.
		var ret = new List<InventoryItem>();

		// Bomb is always available
		ret.Add((InventoryItem)"BoosterBomb");

		if(BoosterManager.Instance.IsBoosterUnlocked((InventoryItem)"BoosterMagic"))
		{
			ret.Add((InventoryItem)"BoosterMagic");
		}

		if(BoosterManager.Instance.IsBoosterUnlocked((InventoryItem)"BoosterBeecasso"))
		{
			ret.Add((InventoryItem)"BoosterBeecasso");
		}

		return ret;
	}



	private InventoryItem GetRandomUnusedBoosterForSpecialContinueOffer()
    {	
		return (InventoryItem)"BoosterBomb";
	}

	void GotoMapView()
	{
		// Stops resolving and clears saved items before closing with the default result.
		board.CancelResolving();
		UserCareManager.Instance.ClearSavedItems();
		Close();
	}

	void GotoResultView()
	{
		// Hide the "AWESOME!" animation etc.
		if(board != null)
		{
			board.CancelResolving();
		}
	}

	void PauseButtonClicked()
	{
		// Pause is ignored while the goal is reached, a turn resolves, the board is touched, a
		// booster runs, or the board awaits booster acceptance.
		if(levelSession.HasReachedGoal)
		{
			return;
		}

		if(levelSession.TurnLogic.IsResolving || board.IsTouching)
		{
			return;
		}

		if(BoosterBar.IsBoosterInProgress)
		{
			return;
		}

		if(board.IsWaitingForBoosterAcceptance)
		{
			return;
		}

		Screen.sleepTimeout = SleepTimeout.SystemSetting; // It's not really a true pause

		// Runs on the shared pool, not the main fiber, so the end-of-level gate in
		// HandleSessionStateChanged is unaffected.
		FiberCtrl.Pool.Run(ShowSettingsViewCr());
				
	}

	IEnumerator ShowSettingsViewCr()
	{	
		var vs = UIViewManager.Instance.ShowView<PauseMenuView>( levelSession );
		yield return vs.WaitForClose();

		// Close resumes play; any other result abandons the level, ends the session and returns to
		// the map.
		if( (PauseMenuView.ClosingResult) vs.ClosingResult == PauseMenuView.ClosingResult.Close ){ yield break; }

		levelSession.SetState(LevelSession.SessionState.Abandoned);
		EndSession();
		GotoMapView();
	}

	public void ForceScreenSizeChanged()
	{
		OnScreenSizeChanged();
	}
}

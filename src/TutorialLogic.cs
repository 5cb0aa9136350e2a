/*
 * Runs one tutorial step. It blocks input until the turn logic stops resolving, waits the step's
 * delay unless it is the first step, and shows a TutorialStepView. It then waits on the step's
 * dismissal condition before closing the view. Each dismissal coroutine hooks into the turn logic
 * or the booster bar and registers an OnExit handler that removes its hooks if the fiber ends
 * early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Fibers;

public class TutorialLogic : TutorialLogicBase
{
	protected override IEnumerator WaitForStep(TutorialStep step, bool isFirstStep)
	{
		// don't let the player do stuff before the tutorial step pops up
		UICamera.DisableInput();
		yield return new Fiber.OnExit(UICamera.EnableInput);
		while(Session.TurnLogic.IsResolving)
			yield return null;
		
		// if its the first step, don't delay it.
		if (!isFirstStep)
			yield return FiberHelper.Wait(step.delayBeforeShowing);

		// show the step
		var vs = UIViewManager.Instance.ShowView<TutorialStepView>(new TutorialStepView.TutorialViewParameters {session = Session, tutorialStep = step});
		var view = vs.View as TutorialStepView;

		yield return FiberHelper.Wait(0.3f); // wait for the step animation
		UICamera.EnableInput();
		yield return new Fiber.OnExit(()=> {});
		
		// wait for the step to be dismissed, if appropriate
		switch (step.dismissType)
		{
			case TutorialStep.DismissType.TapToContinue:
				yield return TapToContinue(view);
				break;
			case TutorialStep.DismissType.TapCluster:
				yield return TapCluster(view);
				break;
			case TutorialStep.DismissType.TapPowerPiece:
				yield return TapPowerPiece(view);
				break;
			case TutorialStep.DismissType.UseBooster:
				yield return UseBooster(view, step);
				break;
			// Unknown dismiss types end the step here and leave the view open.
			default:
				yield break;
		}
		
		// hide the step after we've finished waiting for the dismissal.
		vs.View.Close();
	}

	private IEnumerator TapToContinue(TutorialStepView view)
	{
		bool clicked = false;
		// Completes on the first background click after this assignment.
		view.backgroundClicked = () => { clicked = true; };
		while(!clicked)
			yield return null;
	}

	private IEnumerator TapCluster(TutorialStepView view)
	{
		view.MakeClickThrough();
		
		bool hasMoveCompleted = false;
		// MoveStarted fires only when a clickable piece that passes any click predicate is tapped,
		// so other taps don't dismiss the step.
		Action moveStarted = () => { hasMoveCompleted = true; };
		Session.TurnLogic.MoveStarted += moveStarted;

		yield return new Fiber.OnExit(()=>
		{
			Session.TurnLogic.MoveStarted -= moveStarted;
		});

		while(!hasMoveCompleted)
			yield return null;
	}

	private IEnumerator UseBooster(TutorialStepView view, TutorialStep step)
	{
		view.MakeClickThrough();
		bool boosterActivated = false;

		var gameview = UIViewManager.Instance.FindView<GameView>();
		// Only the step's booster stays enabled, and it is made free.
		gameview.BoosterBar.DisableAllButtons(step.boosterId);
		gameview.BoosterBar.FindButton(step.boosterId).Free = true;

		// Blocks all piece taps until the booster is activated.
		Session.TurnLogic.CustomClickPredicate = (Piece p) => { return false; };
		Action<InventoryItem> onActivate = null;
		// Activation frees taps and hides the speech bubble, but the step still waits for
		// BoosterFired. Both handlers unsubscribe themselves, so each runs once.
		onActivate = (InventoryItem id) =>
		{
			view.speechBubble.gameObject.SetActive(false);
			gameview.BoosterBar.BoosterActivated -= onActivate;
			Session.TurnLogic.CustomClickPredicate = null;
		};
		gameview.BoosterBar.BoosterActivated += onActivate;

		Action onFired = null;
		onFired = () =>
		{
			boosterActivated = true;
			gameview.BoosterBar.BoosterFired -= onFired;
		};
		gameview.BoosterBar.BoosterFired += onFired;

		// Terminated before the booster fires, the step lets go of the taps and the booster bar.
		yield return new Fiber.OnExit(()=>
		{
			Session.TurnLogic.CustomClickPredicate = null;
			gameview.BoosterBar.BoosterActivated -= onActivate;
			gameview.BoosterBar.BoosterFired -= onFired;
		});

		while(!boosterActivated)
			yield return null;
	}

	private IEnumerator TapPowerPiece(TutorialStepView view)
	{
		view.MakeClickThrough();
		view.HighlightPowerPieces();
		
		bool hasMoveCompleted = false;
		Action moveStarted = () => { hasMoveCompleted = true; };
		Session.TurnLogic.MoveStarted += moveStarted;
		// Only power pieces pass, so MoveStarted here means a power piece was tapped.
		Session.TurnLogic.CustomClickPredicate = (Piece p) => { return p is PowerPiece; };

		yield return new Fiber.OnExit(()=>
		{
			Session.TurnLogic.MoveStarted -= moveStarted;
			Session.TurnLogic.CustomClickPredicate = null;
		});

		while(!hasMoveCompleted)
			yield return null;
	}
}

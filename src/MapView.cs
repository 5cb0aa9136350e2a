using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A map the player progresses along. It looks at the level to play next, keeps its buttons view
/// open over it, and once it is on screen runs its startup sequence (popups, progress) on
/// startupSequenceFiber.
/// </summary>
[RequireComponent(typeof(PlayerAvatarMapLocation))]
public abstract class MapView : MapViewBase
{
	// Run before the startup sequence by whoever has something to show on the map first, such
	// as stars flying into the dot of the level just won.
	public Func<IEnumerator> PreStartupSequenceCustomLogic;

	protected readonly Fiber startupSequenceFiber = new Fiber();

	UIViewManager.UIViewState mapButtons;

	// The kind of level this map plays, as the flows name it in lastLevelPlayedType.
	protected abstract string LevelType { get; }

	protected abstract LevelProxy FarthestUnlockedLevel { get; }

	protected abstract LevelProxy FarthestCompletedLevel { get; }

	protected abstract IEnumerator StartupSequence();

	protected abstract UIViewManager.UIViewState ShowMapButtonView();

	// The prompts for a player out of lives.
	protected abstract UIViewManager.UIViewState ShowNoMoreLivesView();

	protected abstract IEnumerator ShowCrossPromotionView();

	/// <summary>
	/// The level the map looks at: the one given to focus, else the farthest unlocked.
	/// </summary>
	public LevelProxy LevelFocused
	{
		get { return levelToFocus.IsValid ? levelToFocus : FarthestUnlockedLevel; }
	}

	protected bool allLevelsCompleted
	{
		get { return FarthestCompletedLevel == FarthestUnlockedLevel; }
	}

	protected override void ViewWillAppear()
	{
		base.ViewWillAppear();
		// After progress the avatar waits on the level before the new one, to walk there in the
		// startup sequence.
		mapAvatarController.UpdatePlayerAvatar(didProgress ? FarthestUnlockedLevel.Index - 1 : -1);
		RefocusCamera();
	}

	protected override void ViewDidAppear()
	{
		mapButtons = ShowMapButtonView();
		RunStartupSequence();
	}

	protected override void ViewWillDisappear()
	{
		startupSequenceFiber.Terminate();
		mapButtons.View.Close();
	}

	protected void RunStartupSequence()
	{
		startupSequenceFiber.Start(StartupWhenOnScreen());
	}

	IEnumerator StartupWhenOnScreen()
	{
		yield return UIViewManager.Instance.WaitForFadeUp();
		if (PreStartupSequenceCustomLogic != null)
		{
			yield return PreStartupSequenceCustomLogic();
		}
		yield return StartupSequence();
	}

	protected void RefocusCamera()
	{
		mapStreamer.FocusCameraOnLevel(LevelFocused.Index);
	}

	protected IEnumerator MovePlayerAvatar(LevelProxy from, LevelProxy to)
	{
		mapAvatarController.UpdatePlayerAvatar(from.Index);
		yield return mapAvatarController.MovePlayerAvatar(to.Index);
	}

	/// <summary>
	/// After a Facebook login the progress may have come from another device: a level picked to
	/// show or focus before it no longer applies, and the map looks at the farthest level.
	/// </summary>
	protected void OnFacebookLoginSync()
	{
		levelToShowAtStartup = LevelProxy.Invalid;
		levelToFocus = LevelProxy.Invalid;
	}
}

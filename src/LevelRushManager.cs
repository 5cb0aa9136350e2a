/*
 * Game-side level rush manager that supplies level data, settings storage and config to the shared
 * base, and drives the views and the present animation on the main map. The constructor creates
 * the map popups that decide when level rush views appear. After the start view closes, presents
 * are spawned at reward level dots under the map scroll root and tracked in presentObjects. They
 * are then dropped one by one on animFiber while UI input is off, and DestroyAllPresents stops
 * that fiber and removes every tracked present.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fibers;
using NinjaUI;
using Synetro;
using UnityEngine;
using Object = UnityEngine.Object;

public class LevelRushManager : LevelRushManagerBase
{
	private const string PRESENT_PREFAB_PATH = "LevelRush/LevelRushPresent";
	private const string REWARD_PREFAB_PATH = "LevelRush/LevelRushReward";
	
	/// <summary>
	/// Every present spawned by SpawnPresent is kept here so DestroyAllPresents can remove them
	/// together.
	/// </summary>
	private List<GameObject> presentObjects = new List<GameObject>();
	public readonly Fiber animFiber = new Fiber();
	
	public LevelRushManager()
	{
		new LevelRushStartedPopup(this);
		new LevelRushEndedPopup(this);
		new LevelRushRewardPopup(this);
		new LevelRushStartupPopup();
		new LevelRushLocalStartedPopup(this);
	}

	public override int FarthestUnlockedLevelIndex
	{
		get { return PuzzleGame.PlayerState.FarthestUnlockedLevelIndex; }
	}

	public override int MaxAvailableLevel
	{
		get { return SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().NumberOfAvailableLevels; }
	}

	public override PersistableState GetPersistableState()
	{
		return UserSettingsManager.Get<PersistableState>();
	}

	public override LevelRushConfig LevelRushConfig => ConfigurationManager.Get<LevelRushConfig>();

	public override void ShowPresentInfoView(int rewardIndex)
	{
		UIViewManager.Instance.ShowView<LevelRushPresentInfoView>(rewardIndex);
	}

	public override IEnumerator ShowLevelRushEndedView()
	{
		var vs = UIViewManager.Instance.ShowView<LevelRushEndedView>();
		yield return vs.WaitForClose();
	}
	
	public override IEnumerator ShowLevelRushStartedView()
	{
		var vs = UIViewManager.Instance.ShowView<LevelRushStartView>();
		yield return vs.WaitForClose();
		List<LevelRushPresent> presents = SpawnPresentsIfNeeded();
		// A null list means no presents are needed, so input is never disabled and no animation
		// runs.
		if (presents == null)
		{
			yield break;
		}

		// Input stays off until the drop finishes; the fiber is polled once per frame so this
		// coroutine waits on it.
		UICamera.DisableInput();
		
		animFiber.Start(DropPresents(presents));
		while (!animFiber.IsTerminated)
		{
			yield return null;
		}
		
		UICamera.EnableInput();
	}

	public void DestroyAllPresents()
	{
		// Stopping the fiber first keeps the drop animation from moving objects that are about to
		// be destroyed.
		if (animFiber != null && !animFiber.IsTerminated)
		{
			animFiber.Terminate();
		}
		
		foreach (var presentObject in presentObjects)
		{
			Object.Destroy(presentObject);
		}
		
		presentObjects.Clear();
	}

	private IEnumerator DropPresents(List<LevelRushPresent> presents)
	{
		// All presents start hidden so each one appears only when its own drop begins.
		foreach (var present in presents)
		{
			present.gameObject.SetActive(false);
		}
		
		var scrollCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		
		var mainMapView = UIViewManager.Instance.FindView<MainMapView>();
		var scrollPanel = mainMapView != null ? mainMapView.ScrollPanel : null;
		// The offset is saved before any scrolling so the map can return to where the player was.
		var scrollOffset = scrollPanel != null ? scrollPanel.actualScrollOffset : Vector2.zero;
		
		foreach (var present in presents)
		{
			if (scrollPanel != null)
			{
				// Scrolling toward minus the present's y in scroll-root space over one second
				// brings its row into view before it drops.
				Vector3 presentPositionInScrollPanel = 
					scrollPanel.ScrollRoot.InverseTransformPoint(present.transform.position);
				yield return FiberAnimation.Animate(1f, scrollCurve, t =>
				{
					scrollPanel.SetScroll(Vector2.Lerp(
						scrollPanel.actualScrollOffset,
						new Vector2(0f, -presentPositionInScrollPanel.y),
						t)
					);
					
				});
			}
			
			// The present is raised 500 units and then moved back down 500 over 0.3 seconds,
			// ending where it was spawned, followed by a camera shake.
			present.transform.position += Vector3.up * 500;
			present.gameObject.SetActive(true);
			yield return FiberHelper.RunParallel(
				FiberAnimation.MoveTransform(
					present.transform,
					present.transform.position,
					present.transform.position + Vector3.down * 500,
					null, .3f
				),
				FiberAnimation.ScaleTransform(
					present.transform,
					Vector3.one,
					Vector3.one,
					null, .3f
				)
			);
			yield return CameraShaker.ShakeDecreasing(.3f, 10, 30, 0, false);
		}
		
		if (scrollPanel != null)
		{
			yield return FiberAnimation.Animate(1f, scrollCurve, t =>
			{
				scrollPanel.SetScroll(Vector2.Lerp(
					scrollPanel.actualScrollOffset,
					scrollOffset,
					t)
				);
			});
		}
	}
	
	protected override IEnumerator ClaimReward(LevelRushConfig.Reward reward)
	{
		var vs = UIViewManager.Instance.ShowView<LevelRushRewardView>(reward);
		yield return vs.WaitForClose();
		yield return null;
	}

	/// <summary>
	/// When a new state is passed, the stored PersistableState is reset before the local settings
	/// are written; otherwise only the write happens.
	/// </summary>
	protected override void Save(PersistableState newState = null)
	{
		if (newState != null)
		{	
			// Reset the user settings
			UserSettingsManager.Instance.ResetSettings<PersistableState>();
		}
    
		UserSettingsManager.Instance.SaveLocalSettings();
	}

	protected override LevelRushPresent SpawnPresent(LevelRushConfig.Reward reward)
	{
		GameObject itemPrefab = Resources.Load<GameObject>(PRESENT_PREFAB_PATH);
		MainMapView mainMapView = UIViewManager.Instance.FindView<MainMapView>();

		// Throws when the main map view is not open, since presents need its scroll root and level
		// dot positions.
		if (mainMapView == null)
		{
			throw new Exception("Failed to get MapView");
		}

		var instantiatedPresent = Object.Instantiate(itemPrefab);
		var levelRushPresent = instantiatedPresent.GetComponent<LevelRushPresent>();
		levelRushPresent.skeletonAnimation.skeleton.SetSkin(GetSkinNameForReward(reward));
		// Parenting to the scroll root makes the present scroll with the map, and copying the
		// panel's layer puts it on the same render layer as the map.
		instantiatedPresent.transform.parent = mainMapView.ScrollPanel.ScrollRoot.transform;
		instantiatedPresent.SetLayerRecursively(mainMapView.ScrollPanel.gameObject.layer);
		
		Vector3 pos;
		// Throws rather than returning null when the reward's level has no dot position; on
		// success the present sits 25 units along negative z from the dot.
		bool success = mainMapView.mapStreamer.TryGetDotPosition(GetLevelIndexFromReward(reward), out pos);
		if (!success)
		{
			throw new Exception("Failed to retrieve level dot position!");
		}

		instantiatedPresent.transform.localPosition = pos + Vector3.back * 25.0f;
		presentObjects.Add(instantiatedPresent);
		return levelRushPresent;
	}

	protected override int LevelCount => SingletonAsset<MapsAndLevelsBundle>.Instance
		.GetLevelDatabase<MainLevelDatabase>().NumberOfAvailableLevels;

	public static string GetSkinNameForReward(LevelRushConfig.Reward reward)
	{
		var rewardIndex = LevelRushManagerBase.Instance.GetRewardIndex(reward);
		// Index 0 gives Regular, 1 Silver, 2 Gold, and any other index, such as 3 or -1, falls
		// back to Regular.
		switch (rewardIndex)
		{
			case 0:
				return "Regular";
			case 1:
				return "Silver";
			case 2:
				return "Gold";
			default:
				return "Regular";
		}
	}

	/// <summary>
	/// Converts a level index to the human level number taken from the main level database.
	/// </summary>
	public override int GetHumanNumberFromLevelIndex(int levelIndex)
	{
		return SingletonAsset<MapsAndLevelsBundle>.Instance
			.GetLevelDatabase<MainLevelDatabase>().GetHumanNumber(levelIndex);
	}
}

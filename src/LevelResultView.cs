/*
 * Plays the level-complete sequence and then sends the player on to the map, a retry or the next
 * level. ViewLoad reads the LevelSession from the first parameter, caches the star count and
 * resets the widgets. ViewDidAppear then starts Animate on the view's own fiber. Animate chains
 * the master timeline, a score count-up, the star sockets, the stars flying in, the singing larvae
 * and the buttons sliding up. When Retry or Next closes the view after more stars were earned than
 * before on a main-database level, a separate pooled fiber flies the stars into the level's map
 * dot. It coordinates with the map through the isAnimatingStars flag.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

using Fibers;

public class LevelResultView : UIView
{
	/// <summary>
	/// Per-star widgets, with endPosition cached from the star's authored layout position so that
	/// each animation can fly the star from start back to that spot.
	/// </summary>
	[Serializable]
	public class AnimatedStar
	{
		public UIWidget star;
		public UIWidget glow;
		public Transform start;
		public NinjaUI.ColorPulsator colorPulsator;
		public ParticleSystem starGlitter;
		public ParticleSystem confetti;
		public UIWidget socket;
		public ParticleSystem shinyGlitter;
		
		Vector3 endPosition;
		
		public void SetActive(bool active)
		{
			star.gameObject.SetActive(active);
		}
		
		public void Initialize()
		{
			endPosition = star.transform.localPosition;
		}
		
		/// <summary>
		/// Waits delay seconds, then moves, scales, tints and fades in the glow in parallel.
		/// starHit fires after starHitDelay, inside that parallel run. The pulsator is switched off
		/// while the tweens own the star's colour and back on once they all finish.
		/// </summary>
		public IEnumerator Animate(float delay, System.Action starHit)
		{
			LevelVisuals.LevelResultVisuals visuals = SingletonAsset<LevelVisuals>.Instance.levelResultVisuals;
			
			yield return FiberHelper.Wait(delay);
			
			SetActive(true);
			colorPulsator.enabled = false;
			
			yield return FiberHelper.RunParallel(
				FiberHelper.RunDelayed(
					visuals.starHitDelay,
					delegate() 
					{
						starGlitter.Play();
						confetti.Play();
						starHit();
					}
				),
				FiberAnimation.MoveLocalTransform(star.transform, start.localPosition, endPosition, visuals.starMoveCurve, 0f),
				FiberAnimation.ScaleTransform(star.transform, Vector3.zero, Vector3.one, visuals.starScaleCurve, 0f),
				FiberAnimation.Animate(
					0f,
					visuals.starColorCurve,
					delegate(float t) { star.Color = Color.Lerp(new Color(0.5f, 0.5f, 0.5f, 0.5f), new Color(1f, 1f, 1f, 0.5f), t); }
				),
				FiberAnimation.Animate(
					0f,
					visuals.glowCurve,
					delegate(float t) { glow.Alpha = t; }
				)
			);

			colorPulsator.enabled = true;
		}
	}
	
	[Serializable]
	public class LarvaParent
	{
		public string name;
		public Transform transform;
	}

	[SerializeField]
	SkeletonAnimation masterAnimation;
	[SerializeField]
	UILabel scoreLabel;
	[SerializeField]
	AnimatedStar[] stars;
	[SerializeField]
	GameObject[] hideUntilAnimated;
	[SerializeField]
	GameObject buttonMap;
	[SerializeField]
	GameObject buttonRetry;
	[SerializeField]
	GameObject buttonNext;
	[SerializeField]
	UIFlowLayout buttonFlowLayout;
	[SerializeField]
	UIInstantiator highScorePanel;
	[SerializeField]
	UIInstantiator singingBand;
	[SerializeField]
	Animation endUIAnimation;
	[SerializeField]
	SkeletonAnimation hiveSpine;
	[SerializeField]
	GameObject starPivot;
	[SerializeField]
	ParticleSystem stashFallingIntoHiveParticleEffect;
	[SerializeField]
	LarvaParent[] larvaParents;
	[SerializeField]
	Transform starsStartPosition;
	[SerializeField]
	Transform starsEndPosition;
	[SerializeField]
	AnimationCurve starsTravelCurve;
	[SerializeField]
	float starsTravelDuration;
	
	/// <summary>
	/// Clamped to 1..3 in ViewLoad; read by Animate, AnimateStars and CloseAndAnimateStars.
	/// </summary>
	int numberOfStars;
	/// <summary>
	/// Runs the camera shakes started by starHit; it uses the manual bucket, so it only advances
	/// when Update steps it.
	/// </summary>
	FiberRunner fiberRunner;
	LevelSession session;
	/// <summary>
	/// Handshake flag between DoStarsIntoLevelDot and WaitForStars; see WaitForStars.
	/// </summary>
	bool isAnimatingStars;
	Fiber fiber = new Fiber();
	
	SingingBabees Band
	{
		get { return singingBand.GetInstance<SingingBabees>(); }
	}
	
	/// <summary>
	/// Matches larva transforms to serialized parents by exact name and returns null when none
	/// matches.
	/// </summary>
	Transform FindLarvaParent(string parentName)
	{
		foreach (LarvaParent p in larvaParents)
		{
			if (p.name == parentName)
				return p.transform;
		}
		return null;
	}
	
	protected override void ViewLoad(object[] parameters)
	{
		session = parameters[0] as LevelSession;
		scoreLabel.text = session.Points.ToString();
		
		if (session.FirstTimeCompleted)
		{
			// First time level completed. Only allow Next Level.
			buttonMap.SetActive(false);
			buttonRetry.SetActive(false);
		}
		
		buttonFlowLayout.Layout();
		SetDefaults();
		
		var highScore = highScorePanel.GetInstance<HighscorePanel>();
		highScore.Initialize(session.Level);
		
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].Initialize();		
		}
		
		fiberRunner = new FiberRunner(FiberBucket.Manual);
		// A level whose points map to 0 stars is still shown with 1; anything above 3 is shown as
		// 3.
		numberOfStars = Mathf.Clamp(session.Level.NumberOfStarsFromPoints(session.Points), 1, 3);
		masterAnimation.state.ClearTrack(0);
	}
	
	protected override void ViewDidAppear()
	{
		fiber.Start(Animate());
	}
	
	protected override void ViewDidDisappear()
	{
		// Stops the result animation only; the star flight started by CloseAndAnimateStars runs on
		// FiberCtrl.Pool and is not affected.
		Fiber.TerminateIfAble(fiber);
	}
	
	void Update()
	{
		if (fiberRunner != null)
		{
			fiberRunner.Step();
		}
	}
	
	/// <summary>
	/// Plays, samples at 0.01 s and stops, so the objects take the pose at the start of the clip
	/// without it running on.
	/// </summary>
	void ApplyFirstFrameOfAnimation(Animation anim)
	{
		anim.Play();
		
		foreach (AnimationState state in anim)
		{
			state.time = 0.01f;
		}
		
		anim.Sample();
		anim.Stop();
	}
	
	/// <summary>
	/// Animate calls this again, so every widget starts from the hidden, unanimated state even
	/// though ViewLoad already ran it.
	/// </summary>
	void SetDefaults()
	{
		Band.gameObject.SetActive(false);
		scoreLabel.text = string.Empty;
		
		// The bound is fixed at three rather than stars.Length.
		for (int i = 0; i < 3; i++)
		{
			stars[i].SetActive(false);
		}
		
		foreach (GameObject go in hideUntilAnimated)
		{
			go.SetActive(false);
		}
		
		ApplyFirstFrameOfAnimation(endUIAnimation);
		// Samples the hive's "open" animation at 1 s and applies it, then clears the track and
		// updates again so the pose stays without the animation playing.
		hiveSpine.state.SetAnimation(0, "open", false).time = 1f;
		hiveSpine.Update(0f);
		hiveSpine.state.ClearTrack(0);
		hiveSpine.Update(0f);
		starPivot.SetActive(false);
	}
	
	/// <summary>
	/// Frame numbers are divided by 30 to get timeline seconds. For example, frames 50 to 90 run
	/// from 1.67 s to 3.0 s. With no positive duration given, they take (90-50)/30 ≈ 1.33 s.
	/// </summary>
	IEnumerator PlayMasterAnimation(float startFrame, float endFrame, float duration = 0f, bool resetAnimation = false)
	{
		yield return masterAnimation.PlayTimeline(
			"animation",
			startFrame / 30f,
			endFrame / 30f,
			duration <= 0f ? (endFrame - startFrame) / 30f : duration,
			1f
		);
		
		if (resetAnimation)
			masterAnimation.state.ClearTrack(0);
	}
	
	/// <summary>
	/// Moves and scales the star pivot from the start marker to the end marker while fading every
	/// socket in along the same curve and duration.
	/// </summary>
	IEnumerator AnimateStarSockets()
	{
		yield return FiberHelper.RunParallel(
			FiberAnimation.MoveTransform(
				starPivot.transform,
				starsStartPosition.position,
				starsEndPosition.position,
				starsTravelCurve,
				starsTravelDuration
			),
			FiberAnimation.ScaleTransform(
				starPivot.transform,
				starsStartPosition.localScale,
				starsEndPosition.localScale,
				starsTravelCurve,
				starsTravelDuration
			),
			FiberAnimation.Animate(
				starsTravelDuration,
				starsTravelCurve,
				delegate(float t) {
					for (int i=0;i<stars.Length;i++)
					{
						stars[i].socket.Alpha = t;
					}	
				}
			)
		);
	}
	
	IEnumerator Animate()
	{
		SetDefaults();
		yield return FiberHelper.Wait(0.6f);
		
		// Captured before the parallel run so that the count-up lambda interpolates toward a fixed
		// value.
		int target = session.Points;
		yield return PlayMasterAnimation(50f, 90f, 0f, true);
		stashFallingIntoHiveParticleEffect.Play();
		yield return FiberHelper.Wait(1.0f);
		
		// The count-up shares the 1.26 s of the 90–146 frame segment. At t = 0.5 with 1,000
		// points, the label shows 500.
		yield return FiberHelper.RunParallel(
			PlayMasterAnimation(90f, 146f, 1.26f, true),
			FiberAnimation.Animate(
				1.26f,
				delegate(float t) 
				{
					scoreLabel.text = L.FormatNumber(Mathf.RoundToInt(target * t));
				}
			)
		);
		
		yield return FiberAnimation.ScaleTransform(scoreLabel.transform, Vector3.zero, Vector3.one, SingletonAsset<LevelVisuals>.Instance.levelResultVisuals.scoreLabelFinishedScaleCurve, 0f);
		starPivot.SetActive(true);
		yield return AnimateStarSockets();
		yield return FiberHelper.Wait(0.3f);

		Band.gameObject.SetActive(true);
		
		// Three stars bring out four larvae. Otherwise the larva count equals the star count.
		if (numberOfStars >= 3)
			Band.SetNumBabees(4);
		else
			Band.SetNumBabees(numberOfStars);
		
		List<UISprite> shadows = new List<UISprite>();
		List<Vector3> larvasOriginalPositions = new List<Vector3>();
		List<Transform> larvaTransforms = new List<Transform>();
		
		foreach (Transform larvaTransform in Band.IterateActiveLarvas())
		{
			// Each active larva is reparented under the parent with the same name and snapped to
			// its origin. Its world position is recorded first, so the shadow fade can measure how
			// far it has flown.
			Transform newParent = FindLarvaParent(larvaTransform.name);
			larvasOriginalPositions.Add(larvaTransform.position);
			
			larvaTransform.parent = newParent;
			larvaTransform.localPosition = Vector3.zero;
			larvaTransform.localRotation = Quaternion.identity;
			
			// Reset scaling to default, since maybe someone has been zooming on the larvae.
			larvaTransform.localScale = Vector3.one;
			
			shadows.Add(larvaTransform.gameObject.GetComponent<SingingBabee>().shadow);			
			larvaTransforms.Add(larvaTransform);
		}
		
		float flyoutDuration = SingletonAsset<LevelVisuals>.Instance.levelResultVisuals.beeFlyoutOfHiveDuration;
		
		yield return FiberHelper.RunParallel(
			AnimateStars(numberOfStars),
			PlayMasterAnimation(146f, 195f, flyoutDuration),		
			FiberAnimation.Animate(
				flyoutDuration,
				delegate(float t) 
				{
					for (int i = 0; i < shadows.Count; i++)
					{
						float distanceMoved = Vector3.Distance(larvaTransforms[i].position, larvasOriginalPositions[i]);
						// Shadows stay opaque for the first 80 units of travel and are fully gone
						// at 200. A larva 140 units from its start gets alpha 1 - 60/120 = 0.5.
						shadows[i].Alpha = 1f - Mathf.Clamp01((distanceMoved - 80f) / 120f);
					}
				}
			)
		);
		
		Band.SetMultiTrack(SingletonAsset<MultiTrackDatabase>.Instance.GetRandomVictorySong());
		// A first completion only animates Next, matching the buttons hidden in ViewLoad.
		Transform[] animatingButtons = new Transform[session.FirstTimeCompleted ? 1 : 3];
		
		if (session.FirstTimeCompleted) // First time level completed. Only allow Next Level.
		{
			animatingButtons[0] = buttonNext.transform.GetChild(0);
		}
		else
		{
			animatingButtons[0] = buttonMap.transform.GetChild(0);
			animatingButtons[1] = buttonRetry.transform.GetChild(0);
			animatingButtons[2] = buttonNext.transform.GetChild(0);
		}

		for (int i=0;i<animatingButtons.Length;i++)
		{
			// Buttons are pushed down by the same offset that AnimateButton later moves them up
			// by, so they end at their authored positions.
			animatingButtons[i].localPosition += Vector3.down * SingletonAsset<LevelVisuals>.Instance.levelResultVisuals.buttonMovementOffset;
		}
		
		FinalStep();
		// Slot 0 is kept for the master timeline; button animations fill slots 1 and up.
		IEnumerator[] enums = new IEnumerator[animatingButtons.Length + 1];
		
		for (int i=0;i<animatingButtons.Length;i++)
		{
			enums[i + 1] = AnimateButton(
				animatingButtons[i],
				i * SingletonAsset<LevelVisuals>.Instance.levelResultVisuals.delayBetweenButtonAnimations
			);
		}
		
		enums[0] = PlayMasterAnimation(195f, 228f, 0f, true);
		yield return FiberHelper.RunParallel(enums);
	}
	
	IEnumerator AnimateStars(int numStars)
	{
		// The getStar sequence is reset so that each star hit plays the next sound from the start.
		SingletonAsset<SoundDatabase>.Instance.getStar.ResetSequential();
		IEnumerator[] enums = new IEnumerator[numStars];
		
		for (int i = 0; i < numStars; i++)
		{
			// Star 0 starts at once; star 1 waits starAnimationDuration; star 2 and any later star
			// wait starAnimationDuration2. All run in parallel, so these are offsets from a shared
			// start.
			enums[i] = stars[i].Animate(
				delay: (i == 0) ? 0f : (i == 1) ? SingletonAsset<LevelVisuals>.Instance.levelResultVisuals.starAnimationDuration : SingletonAsset<LevelVisuals>.Instance.levelResultVisuals.starAnimationDuration2,
				starHit: delegate() 
				{
					SingletonAsset<SoundDatabase>.Instance.getStar.PlaySequential();
					
					// The shake runs on fiberRunner, outside the parallel star run, so it does not
					// hold up the stars.
					fiberRunner.Run(
						FiberAnimation.ShakeLocalPosition(
							UIViewManager.Instance.FindTopMostCameraWithViews().transform,
							UIViewManager.Instance.FindTopMostCameraWithViews().transform.localPosition,
							null,
							0.3f,
							10f,
							20f,
							0f
						)
					);
				}
			);
		}
		
		yield return FiberHelper.RunParallel(
			enums
		);
	}
	
	void FinalStep()
	{
		SingletonAsset<SoundDatabase>.Instance.resultScreenAfterStars.Play();
		
		foreach (GameObject go in hideUntilAnimated)
		{
			go.SetActive(true);
		}
		
		endUIAnimation.Play();
		Band.StartSinging();
	}
	
	IEnumerator AnimateButton(Transform button, float delay)
	{
		if (delay > 0f)
			yield return FiberHelper.Wait(delay);
		
		yield return FiberAnimation.MoveLocalTransform(
			button,
			button.localPosition,
			button.localPosition + Vector3.up * SingletonAsset<LevelVisuals>.Instance.levelResultVisuals.buttonMovementOffset,
			SingletonAsset<LevelVisuals>.Instance.levelResultVisuals.buttonMovementCurve,
			0.7f
		);
	}
	
	protected void DismissClicked(UIEvent e)
	{
		CloseAndAnimateStars( FlowHelper.PostLevelAction.Exit, false );
	}
	
	protected void RetryButtonClicked(UIEvent e)
	{
		CloseAndAnimateStars( FlowHelper.PostLevelAction.ReplayLevel, true );
	}
	
	protected void NextButtonClicked(UIEvent e)
	{
		CloseAndAnimateStars( FlowHelper.PostLevelAction.PlayNextLevel, true );
	}
	
	/// <summary>
	/// The map flight runs only when more stars were earned than before, the level belongs to the
	/// main level database and the caller asks for it. Exit passes false, so dismissing never
	/// animates.
	/// </summary>
	void CloseAndAnimateStars(object result, bool animateStars)
	{
		if (numberOfStars > session.PreviousAmountOfStars)
		{
			if (session.Level.LevelCollection is MainLevelDatabase && animateStars)
			{
				// Animate stars going into map.
				FiberCtrl.Pool.Run(DoStarsIntoLevelDot(numberOfStars));
			}
		}
		
		Close(result);
	}
	
	IEnumerator DoStarsIntoLevelDot(int numStars)
	{
		const int layer = 30;
		GameObject cameraGo = null;
		
		// The pivot is detached so that it survives the view closing. Moving it to its own layer
		// lets a dedicated camera draw it over whatever view comes next.
		starPivot.transform.parent = null;
		starPivot.SetLayerRecursively(layer);
		
		{
			cameraGo = new GameObject("StarCamera");
			cameraGo.transform.position = ViewCamera.transform.position;
			Camera starCamera = cameraGo.AddComponent<Camera>();
			starCamera.CopyFrom(ViewCamera);
			// The camera renders only layer 30 and takes depth 30, which places it after cameras
			// with lower depth.
			starCamera.cullingMask = 1 << layer;
			starCamera.depth = layer;
		}
		
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].shinyGlitter.gameObject.SetActive(false);
		}
		
		UICamera.DisableInput();
		// The OnExit handler holds the cleanup: it destroys the pivot and camera and turns input
		// back on, which DisableInput switched off just above.
		yield return new Fiber.OnExit(new Fiber.OnExitHandler(delegate() 
		{
			Destroy(starPivot);
			Destroy(cameraGo);
			UICamera.EnableInput();
		}));
		
		MapView mapView = null;
		
		// Polls once per frame until the map view exists and has a dot for the focused level's
		// previous level. Neither loop has a time limit.
		while (mapView == null)
		{
			mapView = UIViewManager.Instance.FindView<MapView>();
			yield return null; 
		}
		
		LevelProxy previousLevel = mapView.LevelFocused.PreviousLevel;
		
		MapDotBase mapDotOfPreviousLevel = null;
		
		while (mapDotOfPreviousLevel == null)
		{
			MapDotBase[] mapDots = mapView.transform.GetComponentsInChildren<MapDotBase>(true);
			
			foreach (MapDotBase mapDot in mapDots)
			{
				if (mapDot.LevelId == previousLevel.Index)
				{
					mapDotOfPreviousLevel = mapDot;
					break;
				}
			}
			
			if (mapDotOfPreviousLevel == null)
			{
				yield return null;
			}
		}
		
		MapDotStars mapDotStars = mapDotOfPreviousLevel.gameObject.GetComponent<MapDotStars>();
		
		if (mapDotStars == null)
			// Error
			yield break;
		
		for (int i = 0; i < mapDotStars.stars.Length; i++)
		{
			mapDotStars.stars[i].SetActive(false);
		}
		
		// The dot's own stars are hidden and the dot disabled until the flight fills them in one
		// by one.
		mapDotStars.Disabled = true;
		isAnimatingStars = false;
		// The map runs WaitForStars during its startup. Setting the flag to true there releases
		// the wait below. Setting it back to false at the end releases the map.
		mapView.PreStartupSequenceCustomLogic = WaitForStars;
		
		while (!isAnimatingStars)
		{
			yield return null;
		}
		
		yield return FiberAnimation.Animate(0.3f, delegate(float t) 
		{
			for (int i = 0; i < stars.Length; i++)
			{
				stars[i].socket.Alpha = 1f - t;
			}
		});
		
		yield return AnimateStarsIntoLevelDot(numStars, mapDotStars, SingletonAsset<LevelVisuals>.Instance.levelResultVisuals.starIntoLevelDotDuration);
		yield return FiberHelper.Wait(0.3f);
		mapDotStars.Disabled = false;
		mapView.PreStartupSequenceCustomLogic = null;
		isAnimatingStars = false;
	}
	
	IEnumerator AnimateStarsIntoLevelDot(int numStars, MapDotStars mapDotStars, float duration)
	{
		// Stars fly one after another, each to the map-dot star with the same index. numStars must
		// not exceed that dot's star count. On landing, the real dot star is shown and the flying
		// copy is hidden.
		for (int i = 0; i < numStars; i++)
		{
			yield return FiberHelper.RunParallel(
				FiberAnimation.MoveTransform(
					stars[i].star.transform,
					stars[i].star.transform.position,
					mapDotStars.stars[i].transform.position,
					SingletonAsset<LevelVisuals>.Instance.levelResultVisuals.starIntoLevelDotMovementCurve,
					duration
				),
				FiberAnimation.ScaleTransform(
					stars[i].star.transform,
					Vector3.zero,
					Vector3.one,
					SingletonAsset<LevelVisuals>.Instance.levelResultVisuals.starIntoLevelDotScaleCurve,
					duration
				)
			);
			
			mapDotStars.stars[i].SetActive(true);
			stars[i].star.gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Signals that the map has reached its startup hook, then holds that startup until
	/// DoStarsIntoLevelDot clears the flag.
	/// </summary>
	IEnumerator WaitForStars()
	{
		isAnimatingStars = true;

		while (isAnimatingStars)
		{
			yield return null;
		}
	}
}

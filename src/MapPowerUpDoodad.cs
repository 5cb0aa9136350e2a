/*
 * Shows a map decoration that stands for a booster or feature still to be unlocked. Start clamps
 * the speech bubble, greys the question-mark slab, picks an idle animation and fills the bubble
 * text. It then applies the locked look and checks whether the item is unlocked. A feature unlocks
 * once the farthest level reaches its required level, a booster only through its stored flag. One
 * fiber is shared by the click bubble and the unlock animation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using Fibers;
using Synetro;
using UnityEngine;

public class MapPowerUpDoodad : MonoBehaviour 
{
	public enum UnlockType
	{
		Booster,
		Feature
	}

	public enum AnimateInFromDirection
	{
		None,
		Left,
		Right
	}

	/// <summary>
	/// unlockType picks which check runs: powerUpType names the booster's pref key, featureType the
	/// feature and its required level.
	/// </summary>
	public UnlockType unlockType = UnlockType.Booster;
	public StartBoosterType powerUpType;
	public FeatureType featureType;
	public Transform questionMarkSlab;
	public Transform speechBubble;
	
	public UILabel titleLable;
	public UILabel bodyLabel;
	public UILabel levelRequirementLabel;

	public SkeletonAnimation character;
	public GameObject characterPivot;

	public string idleAnimation = "idle";
	private bool playIdleAnimation = true;

	public List<SkeletonAnimation> animations;
	public bool playRandomAnimation = true;

	public List<GameObject> objectsToReveal;

	public GameObject objectPivot;

	public ParticleEffect poof;

	public AnimateInFromDirection flyInFrom = AnimateInFromDirection.None;

	/// <summary>
	/// Becomes true only when the unlocked state is shown; it switches clicks from the speech
	/// bubble to character animations.
	/// </summary>
	private bool canInteractWithDoodads = false;

	private const float MAX_MAP_X_VALUE = 160f;
	private static Action<GameObject> aks;

	private Fiber fiber = new Fiber();
	void Start () 
	{
		Vector3 position = speechBubble.transform.position;
		// Keeps the bubble within plus or minus 160 on x, so a bubble at 200 is moved to 160.
		position.x = Mathf.Clamp(position.x, -MAX_MAP_X_VALUE, MAX_MAP_X_VALUE);
		speechBubble.transform.position = position;
		
		questionMarkSlab.GetComponent<UITextureQuad>().Color = Color.grey;
		
		// If the idle name is not in the skeleton data, the animation already set on the component
		// is used as idle.
		if (character.skeleton.Data.FindAnimation(idleAnimation) == null)
		{
			idleAnimation = character.AnimationName;
		}

		if (Application.isPlaying)
		{
			GameEventManager.Instance.OnGameEvent += HandleGameEvent;
		}

		SetBubbleText();
		SetDefaultState();
		
		DoMapViewEnteredCheck();
	}
	
	void OnDestroy()
	{
		GameEventManager.Instance.OnGameEvent -= HandleGameEvent;
		fiber.Terminate();
	}
	
	void HandleGameEvent(GameEvent e)
	{

	}
	
	void OnClicked(UIEvent e)
	{
		if (canInteractWithDoodads)
		{
			PlayRandomAnimation();
		}
		else if (fiber.IsTerminated)
		{
			fiber.Start(ShowBubble());
		}
	}
	
	void DoMapViewEnteredCheck()
	{
		if (unlockType == UnlockType.Booster)
		{
			DoBoosterCheck(false);
		}
		else
		{
			DoFeatureCheck(false);
		}
	}

	void DoBoosterCheck(bool fromUnlockEvent = true)
	{
		bool isUnlocked = false;
		// Only the stored flag for this booster decides; without it the booster stays locked.
		bool hasBeenSawUnearnedBoost = SynetroPlayerPrefs.GetBool("MapUnlockedBooster" + powerUpType.ToString(), false);
		bool playUnlockAnimation = false;

		if (hasBeenSawUnearnedBoost)
		{
			isUnlocked = true;
			playUnlockAnimation = false;
		}
		else
		{
		 	if (isUnlocked)
		 	{
		 		SynetroPlayerPrefs.SetBool("MapUnlockedBooster" + powerUpType.ToString(), true);
		 		if (fromUnlockEvent)
		 		{
		 			playUnlockAnimation = true;
		 		}
		 	}
		}

		ToggleUnlockedStatus(isUnlocked, playUnlockAnimation);
	}


	void DoFeatureCheck(bool fromUnlockEvent = true)
	{
		// Compares human level numbers: with required level 10, a farthest unlocked level of 12
		// unlocks the feature and 9 does not.
		bool isUnlocked = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetFarthestUnlockedLevelHumanNumber() >= GameFeaturesManager.GetUnlockLevelForGameFeature(featureType);
		bool hasBeenSawUnearnedBoost = SynetroPlayerPrefs.GetBool("MapUnlockedFeature" + featureType.ToString(), false);
		bool playUnlockAnimation = false;

		if (hasBeenSawUnearnedBoost)
		{
			isUnlocked = true;
			playUnlockAnimation = false;
		}

		// playUnlockAnimation stays false here, so the unlocked look is applied at once.
		ToggleUnlockedStatus(isUnlocked, playUnlockAnimation);
	}

	void ToggleUnlockedStatus(bool isUnlocked, bool playUnlockAnimation)
	{
		// A locked result changes nothing, leaving the look from SetDefaultState.
		if (isUnlocked)
		{
			if (playUnlockAnimation)
			{
				fiber.Start(PlayUnlockAnimation());
			}
			else
			{
				 questionMarkSlab.gameObject.SetActive(!isUnlocked);
				 objectsToReveal.ForEach(o => o.SetActive(isUnlocked));
	
				 canInteractWithDoodads = isUnlocked;
	
				 speechBubble.gameObject.SetActive(false);
				 PlayRandomAnimation();

				 // Random amplitude 8 to 12 and frequency 2 to 6 give each doodad its own hover
				 // motion.
				 if (character.GetComponent<HoverAnimation>())
				 {
				 	character.GetComponent<HoverAnimation>().amplitude = UnityEngine.Random.Range(8f, 12f);
				 	character.GetComponent<HoverAnimation>().frequency = UnityEngine.Random.Range(2f, 6f);
				 }
			}
		}
	}
	
	void SetBubbleText()
	{
		string title = string.Empty;
		
		if (unlockType == UnlockType.Booster)
		{
			title = L.Get("Unlock Booster");
		}
		else
		{
			title = L.Get("Unlock Feature");
		}

		titleLable.text = title;
		bodyLabel.text = L.Get("Complete Level");

		if (unlockType != UnlockType.Booster)
		{
			// Shows one less than the unlock level, so unlock level 10 gives "9", following the
			// "Complete Level" text.
			levelRequirementLabel.text = (GameFeaturesManager.GetUnlockLevelForGameFeature(featureType) - 1).ToString();
		}
		
	}
	
	void SetDefaultState()
	{
		questionMarkSlab.gameObject.SetActive(true);
		 objectsToReveal.ForEach(o => o.SetActive(false));
		 canInteractWithDoodads = false;
		 speechBubble.gameObject.SetActive(false);
	}
	
	System.Collections.IEnumerator PlayUnlockAnimation()
	{
		UICamera.DisableInput();
		
		// Each blink lerps grey to white over half of blinkDuration, which drops by 0.15 per
		// blink: 0.5, 0.425, 0.35, 0.275 and 0.2 seconds, 1.75 in all.
		int nrOfBlinks = 5;
		float blinkDuration = 1f;
		
		UITextureQuad texture = questionMarkSlab.GetComponent<UITextureQuad>();
		for (int index = 0; index < nrOfBlinks; index++)
		{
			yield return FiberAnimation.Animate(0.5f * blinkDuration, null, t => texture.Color = Color.Lerp(Color.gray, Color.white, t), false);
			blinkDuration -= 0.15f;
		}
		
		questionMarkSlab.gameObject.SetActive(false);

		if (objectPivot)
		{
			objectPivot.SetActive(true);
		}
		canInteractWithDoodads = true;
		speechBubble.gameObject.SetActive(false);

		if (objectPivot)
		{
			objectPivot.transform.localScale = Vector3.zero;
			CurvesDatabase curves = SingletonAsset<CurvesDatabase>.Instance;

			yield return FiberAnimation.ScaleTransform(objectPivot.transform, Vector3.zero, Vector3.one, curves.viewSlideIn, 0.5f);
		}

		if (character)
		{
			character.gameObject.SetActive(true);
			if (playIdleAnimation)
			{
				character.state.SetAnimation(0, idleAnimation, true);
			}

			if (flyInFrom != AnimateInFromDirection.None)
			{
				// The character starts off screen at Screen.width plus 200 on the chosen side, so
				// width 1080 from Left gives x -1280, then moves to its saved local position.
				int flyInModifier = flyInFrom == AnimateInFromDirection.Left ? -1 : 1;

				Vector3 targetPos = characterPivot.transform.localPosition;
				yield return FiberAnimation.MoveLocalTransform(
					characterPivot.transform, 
					new Vector3((Screen.width * flyInModifier) + (200 * flyInModifier), targetPos.y, targetPos.z), 
					targetPos);

				// Hover is zeroed while the random animation is chosen, then set to fresh random
				// values.
				if (character.GetComponent<HoverAnimation>())
				{
					character.GetComponent<HoverAnimation>().amplitude = 0;
					character.GetComponent<HoverAnimation>().frequency = 0;
				}

				PlayRandomAnimation();

				if (character.GetComponent<HoverAnimation>())
				{
					character.GetComponent<HoverAnimation>().amplitude = UnityEngine.Random.Range(8f, 12f);
					character.GetComponent<HoverAnimation>().frequency = UnityEngine.Random.Range(2f, 6f);
				}
			}
		}

		// Input switched off at the start of the sequence is switched back on here, after the last
		// animation.
		UICamera.EnableInput();
	}
	
	/// <summary>
	/// Candidates are every skeleton animation except idle; one plays once, and when
	/// playIdleAnimation is set, idle is queued to loop after it. With idle as the only animation,
	/// only the idle is queued.
	/// </summary>
	void PlayRandomAnimation()
	{
		if (playRandomAnimation)
		{
			var animationList = new List<string>();

			foreach (Spine.Animation animation in character.skeleton.Data.Animations)
			{
				if (animation.Name != idleAnimation)
				{
					animationList.Add(animation.Name);
				}
			}
			
			if (character)
			{
				if (animationList.Count > 0)
				{
					character.state.SetAnimation(0, animationList[UnityEngine.Random.Range(0, animationList.Count)], false);
				}
				if (playIdleAnimation)
				{
					character.state.AddAnimation(0, idleAnimation, true, 0);
				}
			}
		}
	}
	
	IEnumerator ShowBubble()
	{
		// OnExit hides the bubble whenever the fiber ends, including when it is terminated early.
		yield return new Fiber.OnExit(() => speechBubble.gameObject.SetActive(false));
		
		speechBubble.gameObject.SetActive(true);
		
		CurvesDatabase curves = SingletonAsset<CurvesDatabase>.Instance;
		yield return FiberAnimation.ScaleTransform(speechBubble, Vector3.zero, Vector3.one, curves.viewScaleIn);
		
		// The bubble stays at full size for three seconds before scaling back down.
		yield return FiberHelper.Wait(3.0f);
		
		yield return FiberAnimation.ScaleTransform(speechBubble, Vector3.one, Vector3.zero, curves.viewSlideOut, 0.2f);
	}
}

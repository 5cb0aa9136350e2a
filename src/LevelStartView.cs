/*
 * Builds the pre-level dialog from the LevelProxy passed in an Input as the first view parameter.
 * It shows earned stars, a level title and next-star goal that depend on the level collection, the
 * highscore panel and three booster buttons. Booster clicks toggle selection, show a locked view
 * or open a purchase dialog. Closing through StartLevel or DismissClicked returns a
 * LevelFlowBase.LevelStartResult to the caller.
 */
using UnityEngine;
using Synetro;
using System.Collections;
using System.Collections.Generic;


public class LevelStartView : UIView
{
	public class Input
	{
		public LevelProxy levelToPlay;
	}

	public UIInstantiator dialog;
	Input input;

	public GameObject[] stars;
	public UIInstantiator highscorePanel;
	public List<UIInstantiator> boosterButtons;
	public UILabel nextGoalLabel;
	public UILabel levelLabel;
	public UILabel chooseBoostersLabel;
	public List<GameObject> hardObjects;
	public CollectBoxRow objectives;

	protected override void ViewLoad( object[] parameters )
	{
		input = parameters[0] as Input;
	}

	protected override void ViewWillAppear()
	{
		// Hard markers start hidden; only levels outside treasure-hunt, gate and daily-quest
		// collections may show them, and then only for Hard difficulty.
		foreach (GameObject go in hardObjects)
		{
			go.SetActive(false);
		}

		// Initialize goals

		objectives.CreateGoalBoxes(input.levelToPlay);

		Analytics.Instance.AddSubContext("Pregame");

		int numStars = input.levelToPlay.Stars;

		// Shows the first numStars star objects. With 2 earned stars, stars[0] and stars[1] are
		// active and the rest are hidden.
		for (int i = 0; i < stars.Length; i++)
		{
			stars[i].SetActive(i < numStars);
		}

		if (input.levelToPlay.LevelCollection is TreasureHuntCollectionAsset)
		{
			levelLabel.text = string.Format(L.Get("Level {0}"), input.levelToPlay.DisplayName);
			nextGoalLabel.text = GetGoalText(numStars);
		}
		else if (input.levelToPlay.LevelCollection is GateAsset)
		{
			levelLabel.text = L.Get("Gate level");
			nextGoalLabel.text = string.Empty;
		}
		else if (input.levelToPlay.LevelCollection is DailyQuestLevelDatabase)
		{
			levelLabel.text = L.Get("Daily Quest");
			nextGoalLabel.text = string.Empty;
		}
		else
		{
			levelLabel.text = string.Format(L.Get("Level {0}"), input.levelToPlay.DisplayName);
			
			nextGoalLabel.text = GetGoalText(numStars);
			
			foreach (GameObject go in hardObjects)
			{
				go.SetActive(input.levelToPlay.LevelDifficulty == LevelDifficulty.Hard);
			}
		}
		
		InitObjectiveIcon();

		InitBoosterButton(boosterButtons[0].GetInstance<BoosterButton>(), "BoosterBomb");
		InitBoosterButton(boosterButtons[1].GetInstance<BoosterButton>(), "BoosterMagic");
		InitBoosterButton(boosterButtons[2].GetInstance<BoosterButton>(), "BoosterBeecasso");

		bool anyBoosterAvailable = false;

		foreach (UIInstantiator btn in boosterButtons)
		{
			if (!btn.GetInstance<BoosterButton>().Disabled)
			{
				anyBoosterAvailable = true;
				break;
			}
		}

		// With no usable booster, the label names the human level number of the booster that
		// unlocks soonest.
		if (!anyBoosterAvailable)
		{
			BoosterMetaData metaData = GetBoosterUnlockingEarliest();

			if (metaData != null)
			{
				int atHumanLevel = SingletonAsset<MapsAndLevelsBundle>.Instance.GetLevelDatabase<MainLevelDatabase>().GetHumanNumber(metaData.UnlockAtLevelIndex);
				chooseBoostersLabel.text = string.Format(L.Get("Reach level {0} for boosters"), atHumanLevel);
			}
			else
			{
				chooseBoostersLabel.text = L.Get("No boosters available");
			}
		}

		// Goal text and the booster hint share the space; any goal text hides the hint.
		if (!string.IsNullOrEmpty(nextGoalLabel.text))
			chooseBoostersLabel.gameObject.SetActive(false);

		HighscorePanel panel = highscorePanel.GetInstance<HighscorePanel>();
		panel.Initialize(input.levelToPlay);
	}
	
	/// <summary>
	/// Returns the metadata with the smallest UnlockAtLevelIndex. Ties keep the first button's
	/// entry, and no buttons yields null.
	/// </summary>
	public BoosterMetaData GetBoosterUnlockingEarliest()
	{
		BoosterMetaData earliest = null;

		foreach (UIInstantiator b in boosterButtons)
		{
			BoosterButton bb = b.GetInstance<BoosterButton>();
			BoosterMetaData metaData = Synetro.InventoryManager.Instance.GetMetaData<BoosterMetaData>(bb.BoosterId);

			if (earliest == null || metaData.UnlockAtLevelIndex < earliest.UnlockAtLevelIndex)
			{
				earliest = metaData;
			}
		}

		return earliest;
	}
	
	protected override void ViewWillDisappear()
	{
		Analytics.Instance.RemoveSubContext("Pregame");
	}

	/// <summary>
	/// Three or more stars show the best score. One or two show the threshold at index numStars, so
	/// with 1 star it is StarThresholds[1]. Zero stars give an empty string.
	/// </summary>
	string GetGoalText(int numStars)
	{
		if (numStars >= 3)
		{
			return string.Format(L.Get("Your Best: {0}"), input.levelToPlay.Points);
		}
		else if (numStars > 0 && numStars < 3)
		{
			return string.Format(L.Get("Next Star: {0}"), input.levelToPlay.StarThresholds[numStars]);
		}

		return string.Empty;
	}

	void InitObjectiveIcon()
	{
	}

	void InitBoosterButton(BoosterButton btn, InventoryItem boosterId)
	{
		btn.BoosterId = boosterId;
		btn.Disabled = !BoosterManager.Instance.IsBoosterUnlocked(boosterId);

		BBBoosterMetaData metaData = Synetro.InventoryManager.Instance.GetMetaData<BBBoosterMetaData>(boosterId);
		

		// A booster with forced free activation on the main-database level where it unlocks is
		// preselected as free. Its collider is switched off so it cannot be deselected.
		if (metaData.ForcedFreeActivation && input.levelToPlay.LevelCollection is MainLevelDatabase && BoosterManager.Instance.IsBoosterUnlockedAtLevelIndex(boosterId, input.levelToPlay.Index))
		{
			btn.Free = true;
			btn.Selected = true;
			btn.gameObject.GetComponent<Collider>().enabled = false;
		}
		
		// Each button reports to this view's BoosterButtonClicked with its booster id as payload.
		btn.GetButton().receiver = gameObject;
		btn.GetButton().methodName = "BoosterButtonClicked";
		btn.GetButton().payload = boosterId;
	}

	void StartLevel( UIEvent e )
	{
		LevelFlowBase.LevelStartResult result = new LevelFlowBase.LevelStartResult();
		result.wantToPlay = true;
		// The lazy sequence is copied into a list, so the result keeps the selection as it is at
		// close time.
		result.selectedBoosters = new List<LevelFlowBase.SelectedBooster>(CollectSelectedBoosters());
		Close( result );
	}

	void DismissClicked( UIEvent e )
	{
		Close( new LevelFlowBase.LevelStartResult() );
	}
	
	IEnumerable<LevelFlowBase.SelectedBooster> CollectSelectedBoosters()
	{
		foreach (var inst in boosterButtons)
		{
			var btn = inst.GetInstance<BoosterButton>();
			if (btn.Selected)
			{
				yield return new LevelFlowBase.SelectedBooster(btn.BoosterId, btn.Free);
			}
		}
	}

	void BoosterButtonClicked(UIEvent e)
	{
		BoosterButton btn = e.sender.GetComponent<BoosterButton>();
		if (btn.Disabled)
		{
			return;
		}

		string iconName = Synetro.InventoryManager.Instance.GetMetaData<BBBoosterMetaData>(btn.BoosterId).IconSpriteName;

		if (btn.Locked)
		{
			UIViewManager.Instance.ShowView<BoosterLockedView>(iconName);
		}
		else
		{
			int numBoosters = BoosterManager.Instance.GetNumberOfBoosters(btn.BoosterId);

			// With none in stock, a click opens the purchase flow instead of selecting the
			// booster.
			if (numBoosters <= 0)
			{
				FiberCtrl.Pool.Run(BuyBooster(btn));
			}
			else
			{
				btn.Selected = !btn.Selected;
			}
		}
	}

	void CheatClicked(UIEvent e)
	{
	}



	/// <summary>
	/// Shows the shop dialog for the booster's pre-game item and waits for it to close. The button
	/// is selected only when the result is Bought.
	/// </summary>
	IEnumerator BuyBooster(BoosterButton boosterButton)
	{
		BoosterMetaData boosterInfo = InventoryManager.Instance.GetMetaData<BoosterMetaData>(boosterButton.BoosterId);
		ShopItem item = ShopManager.Instance.GetShopItem(boosterInfo.PreGameShopItemIdentifier);

		var vs = UIViewManager.Instance.ShowView<BuyShopItemView>(item, false);
		yield return vs.WaitForClose();
		ShopItemResult result = (ShopItemResult)vs.ClosingResult;

		if (result == ShopItemResult.Bought)
		{
			boosterButton.Selected = true;
		}
	}
}

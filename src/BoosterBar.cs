using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-game boosters, a button each. A tap buys the booster when none is owned, lets the
/// player pick where it goes, then runs it. One booster runs at a time, and input is off for
/// everything else meanwhile.
/// </summary>
public class BoosterBar : UIElement
{
	// Raised once the player has picked where the booster goes, before it runs.
	public event Action<InventoryItem> BoosterActivated = delegate { };
	// Raised once the booster has run.
	public event Action BoosterFired = delegate { };

	[SerializeField] private UILabel selectionMessage;
	[SerializeField] private float buttonSpacing = 160f;

	private readonly List<BoosterButton> buttons = new List<BoosterButton>();
	private readonly Fiber fiber = new Fiber();
	private LevelSession levelSession;
	private Func<bool> canUseBooster;

	public bool IsBoosterInProgress
	{
		get { return !fiber.IsTerminated; }
	}

	public void Initialize(List<InventoryItem> available, LevelSession levelSession, Func<bool> canUseBooster)
	{
		this.levelSession = levelSession;
		this.canUseBooster = canUseBooster;
		ShowSelectionMessage(null);

		for (int i = 0; i < available.Count; i++)
		{
			BoosterButton button = Instantiate(Resources.Load<BoosterButton>("BoosterButton"), transform);
			button.gameObject.SetLayerRecursively(gameObject.layer);
			// Centred on the bar.
			button.transform.localPosition = new Vector3((i - (available.Count - 1) * 0.5f) * buttonSpacing, 0f, 0f);
			button.BoosterId = available[i];
			button.GetButton().receiver = gameObject;
			button.GetButton().methodName = "BoosterButtonClicked";
			buttons.Add(button);
		}
	}

	public void DisableAllButtons(InventoryItem except)
	{
		foreach (BoosterButton button in buttons)
		{
			button.Disabled = !Equals(button.BoosterId, except);
		}
	}

	public BoosterButton FindButton(InventoryItem id)
	{
		return buttons.Find(b => Equals(b.BoosterId, id));
	}

	private void OnDestroy()
	{
		fiber.Terminate();
	}

	private void BoosterButtonClicked(UIEvent e)
	{
		BoosterButton button = e.sender.GetComponent<BoosterButton>();
		if (IsBoosterInProgress || button.Disabled || !canUseBooster() || levelSession.TurnLogic.IsResolving)
		{
			return;
		}

		fiber.Start(UseBooster(button));
	}

	private IEnumerator UseBooster(BoosterButton button)
	{
		InventoryItem id = button.BoosterId;
		BBBoosterMetaData metaData = Synetro.InventoryManager.Instance.GetMetaData<BBBoosterMetaData>(id);

		if (!button.Free && BoosterManager.Instance.GetNumberOfBoosters(id) <= 0)
		{
			var vs = UIViewManager.Instance.ShowView<BuyShopItemView>(ShopManager.Instance.GetShopItem(metaData.PreGameShopItemIdentifier), false);
			yield return vs.WaitForClose();
			if ((ShopItemResult)vs.ClosingResult != ShopItemResult.Bought)
			{
				yield break;
			}
		}

		// The pick reads the pointer itself; nothing else may take the taps meanwhile.
		UICamera.DisableInput();
		yield return new Fiber.OnExit(UICamera.EnableInput);

		GameView gameView = UIViewManager.Instance.FindView<GameView>();
		yield return BoosterLogic.ResolveBooster(metaData.LogicPrefab, levelSession, gameView, button.transform, ShowSelectionMessage, () =>
		{
			if (!button.Free)
			{
				Synetro.InventoryManager.Instance.Consume(id, 1, "InGame");
			}
			levelSession.RecordBoosterUsed(id);
			BoosterActivated(id);
		});

		// A booster given away (by a tutorial step) costs again next time, and every button works again.
		button.Free = false;
		foreach (BoosterButton b in buttons)
		{
			b.Disabled = false;
		}
		BoosterFired();
	}

	private void ShowSelectionMessage(string message)
	{
		selectionMessage.text = message;
		selectionMessage.gameObject.SetActive(message != null);
	}
}

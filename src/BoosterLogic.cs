using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// What a booster does, on a prefab that is put in the game view while the booster resolves. An
/// in-game booster first lets the player pick where it goes.
/// </summary>
public class BoosterLogic : MonoBehaviour
{
	// The hint shown while the player picks; null when the booster needs no pick.
	protected virtual string SelectionMessage()
	{
		return null;
	}

	// Ends once the player has picked where the booster goes.
	protected virtual IEnumerator SelectionPhase(LevelSession session, GameView gameView)
	{
		yield break;
	}

	public virtual IEnumerator Logic(LevelSession session)
	{
		yield break;
	}

	// A pick must land on a board cell that holds a piece.
	protected bool IsCellValidForSelection(LevelSession session, Hex hex)
	{
		return hex != null && hex.piece != null;
	}

	public static IEnumerator ResolveBooster(InventoryItem boosterId, LevelSession session, GameView gameView)
	{
		BBBoosterMetaData metaData = Synetro.InventoryManager.Instance.GetMetaData<BBBoosterMetaData>(boosterId);
		yield return ResolveBooster(metaData.LogicPrefab, session, gameView);
	}

	public static IEnumerator ResolveBooster(BoosterLogic prefab, LevelSession session, GameView gameView)
	{
		BoosterLogic logic = Spawn(prefab, gameView.transform);
		yield return new Fiber.OnExit(() => Destroy(logic.gameObject));
		yield return logic.Logic(session);
	}

	/// <summary>
	/// The booster bar's way: the logic sits at the booster's button, shows its hint through
	/// showMessage (null hides it) while the player picks, and calls accepted before it runs.
	/// </summary>
	public static IEnumerator ResolveBooster(BoosterLogic prefab, LevelSession session, GameView gameView, Transform button, Action<string> showMessage, Action accepted)
	{
		BoosterLogic logic = Spawn(prefab, button);
		yield return new Fiber.OnExit(() =>
		{
			showMessage(null);
			Destroy(logic.gameObject);
		});

		showMessage(logic.SelectionMessage());
		yield return logic.SelectionPhase(session, gameView);
		showMessage(null);

		accepted();
		yield return logic.Logic(session);
	}

	private static BoosterLogic Spawn(BoosterLogic prefab, Transform parent)
	{
		BoosterLogic logic = Instantiate(prefab, parent);
		logic.gameObject.SetLayerRecursively(parent.gameObject.layer);
		return logic;
	}
}

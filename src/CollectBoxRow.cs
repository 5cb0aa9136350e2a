using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A box for each of the level's collect goals: the goal piece's icon and how many of it are still
/// to collect. Initialized with a session, it counts down as pieces are cleared.
/// </summary>
public class CollectBoxRow : MonoBehaviour
{
	[SerializeField] private float boxSpacing = 120f;

	private readonly Dictionary<PieceId, UILabel> boxes = new Dictionary<PieceId, UILabel>();
	private LevelSession levelSession;

	public void CreateGoalBoxes(LevelProxy level)
	{
		foreach (UILabel box in boxes.Values)
		{
			Destroy(box.gameObject);
		}
		boxes.Clear();

		foreach (var goal in (level.LevelAsset as Level).collectGoals)
		{
			// Goals with no amount on this difficulty are left out, as the session leaves them out.
			int amount = goal.GetAmount(level.LevelDifficulty);
			if (amount > 0)
			{
				AddBox(goal.pieceId, amount);
			}
		}
	}

	public void Initialize(LevelSession session)
	{
		levelSession = session;
		CreateGoalBoxes(session.Level);
		session.TurnLogic.PieceCleared += HandlePieceCleared;
		UpdateAmounts();
	}

	public void Uninitialize()
	{
		levelSession.TurnLogic.PieceCleared -= HandlePieceCleared;
	}

	private void HandlePieceCleared(Piece piece, int points, HitMark hit, bool wasMerged)
	{
		UpdateAmounts();
	}

	private void UpdateAmounts()
	{
		foreach (KeyValuePair<PieceId, UILabel> box in boxes)
		{
			box.Value.text = levelSession.GetRemainingToCollect(box.Key).ToString();
		}
	}

	private void AddBox(PieceId pieceId, int amount)
	{
		GameObject box = new GameObject(pieceId.ToString());
		box.layer = gameObject.layer;
		box.transform.SetParent(transform, false);
		box.transform.localPosition = new Vector3(boxes.Count * boxSpacing, 0f, 0f);
		box.AddComponent<UISprite>().SpriteName = pieceId.ToString();
		UILabel label = box.AddComponent<UILabel>();
		label.text = amount.ToString();
		boxes.Add(pieceId, label);
	}
}

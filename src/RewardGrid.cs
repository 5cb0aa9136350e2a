using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PuzzleGame;
using UnityEngine;

/// <summary>
/// Lists reward items, one a line, and plays them away once they are claimed.
/// </summary>
public class RewardGrid : MonoBehaviour
{
	[SerializeField] private UILabel itemsLabel;

	/// <summary>
	/// With showAmounts each line reads "amount x item", else the item alone.
	/// </summary>
	public void Initialize(List<ItemAmount> items, bool showAmounts)
	{
		itemsLabel.text = string.Join("\n", items.Select(item => showAmounts ? item.Amount + " x " + item.ItemId : item.ItemId));
	}

	/// <summary>
	/// Scales the grid out when scaleOut, and turns it off at the end when hide.
	/// </summary>
	public IEnumerator Animate(bool scaleOut, bool hide)
	{
		if (scaleOut)
		{
			yield return transform.ScaleTransform(Vector3.one, Vector3.zero, null, 0.3f);
		}
		gameObject.SetActive(!hide);
	}
}

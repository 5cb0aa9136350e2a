using System.Collections.Generic;
using PuzzleGame;
using UnityEngine;

/// <summary>
/// A message with the items the player was given.
/// </summary>
public abstract class RewardMessageView : MessageView
{
	[SerializeField] private RewardGrid rewardGrid;

	protected abstract List<ItemAmount> Rewards(object[] parameters);

	protected override void ViewLoad(object[] parameters)
	{
		base.ViewLoad(parameters);
		rewardGrid.Initialize(Rewards(parameters), true);
	}
}

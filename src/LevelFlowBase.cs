using System.Collections.Generic;

/// <summary>
/// A flow that plays one level: holds the level to play and the result of the level start view.
/// </summary>
public abstract class LevelFlowBase : Flow
{
	// The map's LevelType for the main map's levels.
	protected const string LEVEL_TYPE_NORMAL = "normal";

	protected LevelProxy levelToPlay;

	public LevelProxy LevelToPlay { get { return levelToPlay; } }

	protected LevelFlowBase(LevelProxy levelProxy)
	{
		levelToPlay = levelProxy;
	}

	/// <summary>
	/// What the level start view closed with. A new one means the player declined to play.
	/// </summary>
	public class LevelStartResult
	{
		public bool wantToPlay;
		public List<SelectedBooster> selectedBoosters;
	}

	/// <summary>
	/// A pre-game booster picked on the level start view; a free one is not taken from the inventory.
	/// </summary>
	public class SelectedBooster
	{
		public InventoryItem id;
		public bool isFree;

		public SelectedBooster(InventoryItem id, bool isFree)
		{
			this.id = id;
			this.isFree = isFree;
		}
	}
}

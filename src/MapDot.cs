using UnityEngine;

/// <summary>
/// Represents a "level" in the map, the circles which enable game play.
/// </summary>
[RequireComponent(typeof(UIButton))]
public abstract class MapDot : MapDotBase
{
	/// <summary>
	/// Holds the LevelId that is passed to GetLevel.
	/// </summary>
	private int dotIndex;

	[Instantiator.SerializeProperty()]
	public override int LevelId
	{
		get { return dotIndex; }
		set
		{
			dotIndex = value;
			// Outside play mode false is passed, so subclasses can skip runtime-only work.
			if (Application.isPlaying)
			{
				UpdateUI();
			}
			else
			{
				UpdateUI(false);
			}
		}
	}

	protected abstract ILevelCollection LevelContext { get; }


	public LevelProxy Level
	{
		// Without a level collection this returns LevelProxy.Invalid, and IsCompleted and
		// IsUnlocked then read from that.
		get { return LevelContext != null ? LevelContext.GetLevel(dotIndex) : LevelProxy.Invalid; }
	}

	/// <summary>
	/// Is called to initialize the dot when it is parented to its controller UI
	/// </summary>
	public override void Initialize()
	{
		UpdateUI(true);
	}
	
	public override bool IsCompleted
	{
		get { return Level.IsCompleted; }
	}

	public override bool IsUnlocked
	{
		get { return Level.IsUnlocked; }
	}

	protected abstract void UpdateUI(bool isGameRunning);

	public override void UpdateUI()
	{
		UpdateUI(true);
	}
}

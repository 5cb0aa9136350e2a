/// <summary>
/// The levels of one gate. They are played in order, each once: a level is completed when its
/// key has been won, and the next is the one to play. Scores are not kept. Only the current
/// gate's levels are played.
/// </summary>
public class GateLevelDatabase : GateAsset
{
	int Keys
	{
		get { return GateManager.Instance.Keys; }
	}

	public override int GetPoints(int index)
	{
		return 0;
	}

	public override bool IsCompleted(int index)
	{
		return index < Keys;
	}

	public override bool IsUnlocked(int index)
	{
		return index <= Keys;
	}

	public override void SaveAccomplishment(int index, int points, bool overwrite)
	{
	}
}

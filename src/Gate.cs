/// <summary>
/// A gate's entry in the main level database: the gate stands where a level would, and its own
/// levels are played to open it.
/// </summary>
public class Gate : Level
{
	public GateLevelDatabase gateLevels;
}

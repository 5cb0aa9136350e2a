/// <summary>
/// Marks a level of the main map as a gate: it blocks the way on until the player opens it.
/// </summary>
public class GateMetaData : LevelMetaData
{
}

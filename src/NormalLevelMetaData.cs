/// <summary>
/// Level metadata holding difficulty and goal type, copied from a Level and serialized under the
/// keys difficulty and goalType.
/// </summary>
public class NormalLevelMetaData : LevelMetaData
{
    public NormalLevelMetaData()
    {
    }

    public NormalLevelMetaData(Level level)
    {
        this.Difficulty = level.difficulty;
        this.GoalType = level.GoalType;
    }

    [JsonSerializable("difficulty")]
    public LevelDifficulty Difficulty { get; set; }

    [JsonSerializable("goalType")]
    public GoalType GoalType { get; set; }
}

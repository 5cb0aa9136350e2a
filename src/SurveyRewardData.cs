using PuzzleGame;

/// <summary>
/// The reward for a finished survey.
/// </summary>
public class SurveyRewardData
{
	public ItemPackage Package;
}

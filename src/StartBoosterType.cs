/// <summary>
/// The boosters a level can be started with, in the order of BoosterDatabase.startBoosters.
/// </summary>
public enum StartBoosterType
{
	Bomb,
	Magic,
	ExtraMoves
}

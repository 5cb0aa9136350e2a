/// <summary>
/// Tells the player the treasure hunt ended before its levels were done.
/// </summary>
public class TreasureHuntEndedView : MessageView
{
	protected override string Message
	{
		get { return "The treasure hunt is over!"; }
	}
}

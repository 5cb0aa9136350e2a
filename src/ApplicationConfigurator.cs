/// <summary>
/// The composition root: constructs the game's managers at boot and registers in the Director those
/// that Director.Get asks for. The view manager, the effect pool and the audio manager make
/// themselves on first use.
/// </summary>
public class ApplicationConfigurator
{
	public void ConstructObjects(Director director)
	{
	}
}

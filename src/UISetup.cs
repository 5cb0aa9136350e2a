using Synetro.Sound;

/// <summary>
/// Sounds shared by the UI.
/// </summary>
public class UISetup : SingletonAsset<UISetup>
{
	public SoundDefinition purchaseSuccessful;
}

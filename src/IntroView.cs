using System;

/// <summary>
/// The title screen a returning player starts on. It tells BootFlow how the player went on; the
/// flow then switches to the map.
/// </summary>
public class IntroView : UIView
{
	public event Action<BootFlow.IntroResult> ViewClosed;

	private void PlayClicked(UIEvent e)
	{
		Finish(BootFlow.IntroResult.Play);
	}

	private void PlayDeveloperClicked(UIEvent e)
	{
		Finish(BootFlow.IntroResult.PlayDeveloper);
	}

	private void Finish(BootFlow.IntroResult result)
	{
		if (ViewClosed != null)
		{
			ViewClosed(result);
		}
	}
}

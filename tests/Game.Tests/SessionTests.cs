using Synetro;
using UnityEngine;
using Xunit;

public class SessionTests : LevelTest
{
	[Fact]
	public void ComingBackToTheMapAfterTheTimeoutRestartsItsStartupSequence()
	{
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
		Wait(3f);
		int runs = 0;
		UIViewManager.Instance.FindView<MainMapView>().StartupFlowFinished = broken => runs++;
		EngineHost.Pause(60f);
		Wait(2f);
		Assert.Equal(0, runs);
		EngineHost.Pause(600f);
		Wait(2f);
		Assert.Equal(1, runs);
	}

	[Fact]
	public void ComingBackToALevelIsNoNewSession()
	{
		int sessions = 0;
		GameSessionManager.Instance.NewSessionStarted += () => sessions++;
		PlayLevel(1);
		EngineHost.Pause(600f);
		Assert.Equal(0, sessions);
	}
}

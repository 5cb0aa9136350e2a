/*
 * Checks what coming back from the background does. SessionTests.Pause stands for the app leaving
 * and returning: it pauses, lets engine time pass with EngineHost.Sleep, and resumes. After the
 * timeout the map reruns its startup flow, while returning to a level starts no new session.
 */
using Synetro;
using UnityEngine;
using Xunit;

public class SessionTests : LevelTest
{
	// The app in the background for that long, as the Player's pause does it.
	static void Pause(float seconds)
	{
		AndroidActivity.Pause();
		EngineHost.Sleep(seconds);
		AndroidActivity.Resume();
	}

	[Fact]
	public void ComingBackToTheMapAfterTheTimeoutRestartsItsStartupSequence()
	{
		UIViewManager.Instance.FadeAndSwitchView<MainMapView>();
		Wait(3f);
		int runs = 0;
		UIViewManager.Instance.FindView<MainMapView>().StartupFlowFinished = broken => runs++;
		// Sixty seconds is under the timeout and six hundred over it, so only the second return
		// reruns the flow and runs becomes 1.
		Pause(60f);
		Wait(2f);
		Assert.Equal(0, runs);
		Pause(600f);
		Wait(2f);
		Assert.Equal(1, runs);
	}

	[Fact]
	public void ComingBackToALevelIsNoNewSession()
	{
		int sessions = 0;
		GameSessionManager.Instance.NewSessionStarted += () => sessions++;
		PlayLevel(1);
		Pause(600f);
		Assert.Equal(0, sessions);
	}
}

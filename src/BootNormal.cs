/*
 * Runs a flow that blocks requests for its duration and routes the player. If the first main level
 * is completed, it fades to the intro view, waits until the view closes and then switches to the
 * main map. Otherwise it queues the story flow for that level.
 */
using System.Collections;
using Fibers;
using UnityEngine;

public class BootNormal : BBBBoot
{
    protected override void BootCompleted()
    {
        Flow.Start(new BootFlow());
    }
}

public class BootFlow : Flow
{
	public enum IntroResult
	{
		Play,
		PlayDeveloper
	}

	protected override IEnumerator Logic()
    {
        RequestControl.isRequestsBlocked += true;

		yield return new Fiber.OnExit (() => {
			RequestControl.isRequestsBlocked += false;
		});
	
		var firstLevel = MapsAndLevelsBundle.Instance.GetLevelDatabase<MainLevelDatabase> ().GetLevel (0);
		if (firstLevel.IsCompleted) {

			UIViewManager.Instance.FadeAndSwitchViewWithAnimation<IntroView>();
			yield return UIViewManager.Instance.WaitForFadeDown();
			yield return UIViewManager.Instance.WaitForFadeUp();
			var introView = UIViewManager.Instance.FindView<IntroView>();
			bool isClosed = false;
			System.Action<IntroResult> introViewClosed = (IntroResult r) => {
				isClosed = true;
			};
			introView.ViewClosed += introViewClosed;
		
			// Yields once per step until the ViewClosed event fires. The IntroResult passed to the
			// handler is ignored.
			while (!isClosed) {
				yield return null;
			}
		
			// Unsubscribes so the view no longer holds this closure.
			introView.ViewClosed -= introViewClosed;
			UIViewManager.Instance.FadeAndSwitchViewWithAnimation<MainMapView>();
		}
		else {
			Enqueue(new StoryFlow(firstLevel));
		}
    }
}

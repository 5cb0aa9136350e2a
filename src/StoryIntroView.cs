using System;
using System.Collections;

/// <summary>
/// The story a new player sees before the first level: the hive from afar, the bees inside it at
/// play, and the spider sucking up their nectar. Its StoryIntroViewStates run the scenes; the
/// last closes the view.
/// </summary>
public class StoryIntroView : UIView
{
	/// <summary>
	/// A scene that shows for its duration.
	/// </summary>
	[Serializable]
	public class TimedState : StoryState
	{
		public float duration;

		public override IEnumerator Logic()
		{
			yield return FiberHelper.Wait(duration);
		}
	}

	[Serializable]
	public class HiveZoomState : TimedState
	{
	}

	[Serializable]
	public class InsideHiveState : TimedState
	{
	}

	[Serializable]
	public class PlayingState : TimedState
	{
	}

	[Serializable]
	public class SpiderSucking : TimedState
	{
		public StoryIntroView view;

		public override IEnumerator Logic()
		{
			yield return base.Logic();
			view.Close();
		}
	}
}

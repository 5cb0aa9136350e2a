// Stand-in for Unity's UnityEngine.Time: a fixed step per frame, set by EngineHost.
namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale = 1f;

		public static float deltaTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		public static float time { get; internal set; }

		public static float unscaledTime { get; internal set; }

		public static float realtimeSinceStartup { get { return unscaledTime; } }

		public static float timeSinceLevelLoad { get { return time; } }

		public static int frameCount { get; internal set; }
	}
}

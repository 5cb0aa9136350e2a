// Stand-in for Unity's UnityEngine.Screen: a fixed portrait phone screen.
namespace UnityEngine
{
	public enum ScreenOrientation
	{
		Unknown,
		Portrait,
		PortraitUpsideDown,
		LandscapeLeft,
		LandscapeRight,
		AutoRotation
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get { return 640; } }

		public static int height { get { return 1136; } }

		public static ScreenOrientation orientation = ScreenOrientation.Portrait;

		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}
}

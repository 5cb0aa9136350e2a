// Stand-in for Unity's UnityEngine.Screen: a phone screen held upright, turned sideways while the
// orientation is a landscape one. The game starts in AutoRotation, as its player settings say.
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
		public static int width { get { return Landscape ? 1136 : 640; } }

		public static int height { get { return Landscape ? 640 : 1136; } }

		public static ScreenOrientation orientation = ScreenOrientation.AutoRotation;

		static bool Landscape
		{
			get { return orientation == ScreenOrientation.LandscapeLeft || orientation == ScreenOrientation.LandscapeRight; }
		}

		public static int sleepTimeout = SleepTimeout.SystemSetting;
	}
}

// Stand-in for Unity's UnityEngine.Application.
namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }

		public static bool isEditor { get { return false; } }

		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		public static string version { get { return "1.0"; } }

		public static string persistentDataPath { get { return EngineHost.DataFolder; } }

		public static int targetFrameRate { get; set; }

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
		}

		public static void Quit()
		{
		}
	}
}

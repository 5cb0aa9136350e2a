// Stand-in for Unity's UnityEngine.SceneManagement namespace: the game imports it and calls
// nothing in it; the stand-in has one scene, made by the host.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
	}
}

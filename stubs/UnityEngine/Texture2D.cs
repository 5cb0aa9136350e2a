// Stand-in for Unity's UnityEngine.Texture and Texture2D: blank images, no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}
}

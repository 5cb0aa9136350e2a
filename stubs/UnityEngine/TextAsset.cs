// Stand-in for Unity's UnityEngine.TextAsset: the text of a file in Resources (src/Resources/<path>.json).
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}
}

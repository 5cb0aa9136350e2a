// Stand-in for Unity's UnityEngine.AnimationClip: a blank clip with a length in seconds.
namespace UnityEngine
{
	public sealed class AnimationClip : Object
	{
		public float length;
	}
}

// Stand-in for Unity's UnityEngine.AnimationState: where a legacy Animation's clip is.
namespace UnityEngine
{
	public sealed class AnimationState
	{
		public float time { get; set; }
	}
}

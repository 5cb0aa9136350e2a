// Stand-in for Unity's UnityEngine.Rendering.ShadowCastingMode.
namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode
	{
		Off,
		On,
		TwoSided,
		ShadowsOnly
	}
}

// Stand-in for Unity's UnityEngine.Renderer and MeshRenderer: hold their material, draw nothing.
using UnityEngine.Rendering;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material sharedMaterial;
		public bool receiveShadows = true;
		public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
	}

	public class MeshRenderer : Renderer
	{
	}
}

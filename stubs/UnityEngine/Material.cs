// Stand-in for Unity's UnityEngine.Material: holds its texture offsets, shades nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		readonly Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

		public Material()
		{
		}

		/// <summary>
		/// Copies only the name and texture offsets, while Unity's copy takes the shader and every
		/// property.
		/// </summary>
		public Material(Material source)
		{
			name = source.name;
			foreach (KeyValuePair<string, Vector2> offset in source.textureOffsets)
				textureOffsets[offset.Key] = offset.Value;
		}

		public void SetTextureOffset(string name, Vector2 offset)
		{
			textureOffsets[name] = offset;
		}
	}
}

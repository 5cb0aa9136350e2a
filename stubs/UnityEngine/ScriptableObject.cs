// Stand-in for Unity's UnityEngine.ScriptableObject: a data asset, filled by Resources.Load.
using System;

namespace UnityEngine
{
	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject
		{
			return (T)CreateInstance(typeof(T));
		}

		public static ScriptableObject CreateInstance(Type type)
		{
			ScriptableObject asset = Blank(type);
			Wake(asset);
			return asset;
		}

		internal static ScriptableObject Blank(Type type)
		{
			ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
			asset.name = type.Name;
			Serialization.FillBlanks(asset, false);
			return asset;
		}

		// As in Unity, once the asset's serialized data is in.
		internal static void Wake(ScriptableObject asset)
		{
			Lifecycle.Invoke(asset, "Awake", null);
			Lifecycle.Invoke(asset, "OnEnable", null);
		}
	}
}

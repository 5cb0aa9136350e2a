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
			ScriptableObject asset = (ScriptableObject)Activator.CreateInstance(type, true);
			asset.name = type.Name;
			Serialization.FillBlanks(asset, false);
			Lifecycle.Invoke(asset, "Awake", null);
			Lifecycle.Invoke(asset, "OnEnable", null);
			return asset;
		}
	}
}

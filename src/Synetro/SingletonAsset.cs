using System;
using System.IO;
using UnityEngine;

namespace Synetro {

	/// <summary>
	/// A settings asset with one shared instance, loaded from Resources by the file name of its
	/// [SingletonAssetPath] (or by the class name when the attribute is missing).
	/// </summary>
	public abstract class SingletonAsset<T> : ScriptableObject where T : ScriptableObject {
		static T instance;

		public static T Instance {
			get {
				if (instance == null) {
					instance = Resources.Load<T>(ResourceName());
				}
				return instance;
			}
		}

		static string ResourceName() {
			var attribute = (SingletonAssetPathAttribute)Attribute.GetCustomAttribute(typeof(T), typeof(SingletonAssetPathAttribute));
			if (attribute == null) {
				return typeof(T).Name;
			}
			return Path.GetFileNameWithoutExtension(attribute.Path);
		}
	}
}

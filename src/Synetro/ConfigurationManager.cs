using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Synetro {

	/// <summary>
	/// The game's configs, one object per [ConfigProvider] class, read once from the Resources text
	/// of the provider's name. A config without one keeps the values its constructor gives.
	/// </summary>
	public class ConfigurationManager {

		static ConfigurationManager instance;

		readonly Dictionary<Type, object> configs = new Dictionary<Type, object>();

		// Raised when the config server sends newer configs. The configs here are read once from
		// Resources, so there are never newer ones.
		public event Action ConfigurationUpdated;

		public ConfigurationManager() {
			instance = this;
		}

		public static T Get<T>() {
			return instance.GetConfig<T>();
		}

		/// <summary>
		/// The same object on every call, so references into it (such as list entries) stay valid.
		/// </summary>
		public T GetConfig<T>() {
			object config;
			if (!configs.TryGetValue(typeof(T), out config)) {
				config = Activator.CreateInstance(typeof(T), true);
				var text = Resources.Load<TextAsset>(typeof(T).GetCustomAttribute<ConfigProviderAttribute>().Name);
				if (text != null) {
					JsonSerializer.HashtableToObject(config, text.text.hashtableFromJson());
				}
				configs[typeof(T)] = config;
			}
			return (T)config;
		}
	}
}

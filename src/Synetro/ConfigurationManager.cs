using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Synetro {

	/// <summary>
	/// The game's configs, one object per [ConfigProvider] class, read once from the Resources text
	/// of the provider's name, with the values the config server has for that name over them. A
	/// config without either keeps the values its constructor gives. The set of configs has a
	/// version: the server's, or the shipped one in the Resources text "ConfigurationVersion".
	/// </summary>
	public class ConfigurationManager {

		static ConfigurationManager instance;

		readonly Dictionary<Type, ConfigProviderAttribute> providers = ConfigProviderAttribute.CollectClassesInAssembly();
		readonly Dictionary<Type, object> configs = new Dictionary<Type, object>();

		// Raised when newer configs arrive while the game runs; the server here answers once, at boot.
		public event Action ConfigurationUpdated;

		readonly Hashtable remote;

		public ConfigurationManager() {
			instance = this;
			string remoteConfigs = RemoteConfigServer.Download();
			remote = remoteConfigs != null ? remoteConfigs.hashtableFromJson() : new Hashtable();
		}

		public int GetVersion() {
			Hashtable versioned = remote.ContainsKey("Version") ? remote : Resources.Load<TextAsset>("ConfigurationVersion").text.hashtableFromJson();
			return Convert.ToInt32(versioned["Version"]);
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
				var text = Resources.Load<TextAsset>(providers[typeof(T)].Name);
				if (text != null) {
					JsonSerializer.HashtableToObject(config, text.text.hashtableFromJson());
				}
				var remoteConfig = remote[providers[typeof(T)].Name] as Hashtable;
				if (remoteConfig != null) {
					JsonSerializer.HashtableToObject(config, remoteConfig);
				}
				configs[typeof(T)] = config;
			}
			return (T)config;
		}
	}
}

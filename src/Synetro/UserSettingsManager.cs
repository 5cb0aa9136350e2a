using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Synetro.Json;

namespace Synetro {

	/// <summary>
	/// The player's settings: one object per [SettingsProvider] class, made on first use and filled
	/// from what was saved. Saved in PlayerPrefs and synced with the cloud save.
	/// </summary>
	public class UserSettingsManager {
		const string PREFS_KEY = "UserSettings";
		// The cloud save as this device last saw it.
		const string LAST_CLOUD_KEY = "UserSettingsLastCloud";

		public static UserSettingsManager Instance { get; private set; }

		public event Action<UserSettingsManager> SettingsSynced;

		// The saved settings by key, including parts that have not been asked for yet.
		readonly Hashtable stored;
		readonly Dictionary<Type, object> settings = new Dictionary<Type, object>();
		Hashtable lastCloud;

		public UserSettingsManager() {
			Instance = this;
			stored = SynetroPlayerPrefs.GetSecuredString(PREFS_KEY, "{}").hashtableFromJson();
			lastCloud = SynetroPlayerPrefs.GetSecuredString(LAST_CLOUD_KEY, "{}").hashtableFromJson();
		}

		public static T Get<T>() {
			return Instance.GetSettings<T>();
		}

		/// <summary>
		/// The settings a friend shares. No friends' settings are fetched in this build: null.
		/// </summary>
		public static T GetFriend<T>(CloudUser user) where T : class {
			return null;
		}

		/// <summary>
		/// The live object: changes to it are kept by the next SaveLocalSettings.
		/// </summary>
		public T GetSettings<T>() {
			return (T)GetSettings(typeof(T));
		}

		public void ResetSettings<T>() {
			settings[typeof(T)] = Activator.CreateInstance(typeof(T), true);
		}

		public void SaveLocalSettings() {
			SaveLocally();
		}

		// Saves the settings in PlayerPrefs and gives the saved text.
		string SaveLocally() {
			foreach (var pair in settings) {
				stored[Key(pair.Key)] = pair.Value;
			}
			string save = JsonWriter.ToJson(stored);
			SynetroPlayerPrefs.SetSecuredString(PREFS_KEY, save);
			return save;
		}

		/// <summary>
		/// Brings in the cloud save and uploads the result. A part this device has never saved is taken
		/// from the cloud; a saved one that another device has changed is merged when its class has
		/// MergeFromOther(newState, lastCloudState), and is kept as it is otherwise.
		/// </summary>
		public IEnumerator SyncUserSettingsCr() {
			string cloudSave = CloudSaveServer.Download();
			Hashtable cloud = cloudSave != null ? cloudSave.hashtableFromJson() : new Hashtable();
			foreach (DictionaryEntry entry in cloud) {
				string key = (string)entry.Key;
				Type type = FindSettingsType(key);
				if (!stored.ContainsKey(key)) {
					stored[key] = entry.Value;
					if (type != null) {
						settings.Remove(type);
					}
					continue;
				}
				// Only what another device has changed since this one last saw the cloud is merged.
				if (JsonWriter.ToJson(entry.Value) == JsonWriter.ToJson(lastCloud[key])) {
					continue;
				}
				MethodInfo merge = type != null ? type.GetMethod("MergeFromOther", new[] { type, type }) : null;
				if (merge != null) {
					merge.Invoke(GetSettings(type), new[] { FromTable(type, entry.Value), FromTable(type, lastCloud[key]) });
				}
			}
			string save = SaveLocally();
			CloudSaveServer.Upload(save);
			lastCloud = save.hashtableFromJson();
			SynetroPlayerPrefs.SetSecuredString(LAST_CLOUD_KEY, save);
			if (SettingsSynced != null) {
				SettingsSynced(this);
			}
			yield break;
		}

		object GetSettings(Type type) {
			object value;
			if (!settings.TryGetValue(type, out value)) {
				value = FromTable(type, stored[Key(type)]);
				settings[type] = value;
			}
			return value;
		}

		static object FromTable(Type type, object data) {
			object value = Activator.CreateInstance(type, true);
			var table = data as Hashtable;
			if (table != null) {
				JsonSerializer.HashtableToObject(value, table);
			}
			return value;
		}

		static string Key(Type type) {
			return type.GetCustomAttribute<SettingsProviderAttribute>().Key;
		}

		// The settings classes by key, found once.
		static Dictionary<string, Type> settingsTypes;

		static Type FindSettingsType(string key) {
			if (settingsTypes == null) {
				settingsTypes = new Dictionary<string, Type>();
				foreach (Type type in typeof(UserSettingsManager).Assembly.GetTypes()) {
					var attribute = type.GetCustomAttribute<SettingsProviderAttribute>();
					if (attribute != null) {
						settingsTypes[attribute.Key] = type;
					}
				}
			}
			Type found;
			return settingsTypes.TryGetValue(key, out found) ? found : null;
		}
	}
}

using UnityEngine;

/// <summary>
/// Names one map; its settings follow the latest level bundle.
/// </summary>
public class MapIdentifier : ScriptableObject {
	MapSettings mapSettings;

	public MapSettings MapSettings {
		get {
			if (mapSettings == null) {
				mapSettings = new MapSettings(this);
			}
			return mapSettings;
		}
	}
}

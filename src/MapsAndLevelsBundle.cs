/*
 * Singleton asset holding level databases and map view setups. It offers lookups by type and by
 * map identifier, plus methods that refill the level list or map settings from another bundle.
 * Lookups scan linearly and return null when nothing matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[SingletonAssetPath("Assets/[Database]/Resources/MapsAndLevelsBundle.asset")]
public class MapsAndLevelsBundle : SingletonAsset<MapsAndLevelsBundle>
{
	[SerializeField] List<LevelDatabase> levelDatabases;
	[SerializeField] List<MapViewSetup> mapViewSetups = new List<MapViewSetup>();

	public IEnumerable<LevelDatabase> GetAllLevelDatabases()
	{
		// Returns a copy, so callers cannot change this asset's list through the result.
		return new List<LevelDatabase>(levelDatabases);
	}

	public T GetLevelDatabase<T>() where T : LevelDatabase {
		// Matches the first database assignable to T, so a subclass of T also qualifies. The Type
		// overload below needs an exact type match instead.
		foreach (var levelDatabase in levelDatabases) {
			if (levelDatabase is T)
			return levelDatabase as T;
		}
		return null;
	}

	public LevelDatabase GetLevelDatabase(Type t)
	{
		foreach (LevelDatabase ld in levelDatabases)
		{
			if (ld.GetType() == t)
			{
				return ld;
			}
		}
		return null;
	}
	
	public void UpdateLevelDatabasesFromAssetBundle(MapsAndLevelsBundle bundle)
	{
		// Empties the existing list and refills it, keeping the same list instance in this asset.
		levelDatabases.Clear();
		foreach(LevelDatabase levelDatabase in bundle.GetAllLevelDatabases())
		{
			levelDatabases.Add(levelDatabase);
		}
		
	}
	
	public MapViewSetup GetMapViewSetupFromMapIdentifier(MapIdentifier mapIdentifier)
	{
		foreach (MapViewSetup setup in mapViewSetups)
		{
			if (setup.mapIdentifier == mapIdentifier)
			{
				return setup;
			}
		}
		return null;
	}
	
	public void UpdateMapsFromAssetBundle(MapsAndLevelsBundle bundle, AnalyticsBase analyticsBase)
	{
		// Map settings are applied through MapSettings rather than stored in this asset.
		MapSettings.UpdateAllFromBundle(bundle, analyticsBase);
	}
	
}

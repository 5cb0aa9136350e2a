// Stand-in for the PoolManager plug-in's SpawnPoolsDict: creates pools and keeps them by name until they are destroyed.
using System.Collections.Generic;
using UnityEngine;

public class SpawnPoolsDict {
	readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

	/// <summary>
	/// Adds a SpawnPool to owner and registers it under poolName.
	/// </summary>
	public SpawnPool Create(string poolName, GameObject owner) {
		SpawnPool pool = owner.AddComponent<SpawnPool>();
		pool.poolName = poolName;
		this.pools[poolName] = pool;
		return pool;
	}

	internal void Remove(SpawnPool pool) {
		SpawnPool registered;
		if (this.pools.TryGetValue(pool.poolName, out registered) && ReferenceEquals(registered, pool)) {
			this.pools.Remove(pool.poolName);
		}
	}
}

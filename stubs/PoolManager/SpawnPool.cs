// Stand-in for the PoolManager plug-in's SpawnPool: instances of prefabs kept under the pool's object and reused after despawn.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnPool : MonoBehaviour, IEnumerable<Transform> {
	public string poolName;

	readonly List<Transform> spawned = new List<Transform>();
	readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
	readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();

	public Transform Spawn(Transform prefab) {
		return Spawn(prefab, transform);
	}

	/// <summary>
	/// Reuses a despawned instance of the prefab or makes a new one, then activates it and sends
	/// it OnSpawned.
	/// </summary>
	public Transform Spawn(Transform prefab, Transform parent) {
		Transform instance;
		List<Transform> free;
		if (this.despawned.TryGetValue(prefab, out free) && free.Count > 0) {
			instance = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
			instance.SetParent(parent, false);
		} else {
			instance = Instantiate(prefab, parent);
			this.prefabOf[instance] = prefab;
		}
		this.spawned.Add(instance);
		instance.gameObject.SetActive(true);
		instance.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
		return instance;
	}

	/// <summary>
	/// Sends OnDespawned, deactivates the instance and keeps it under the pool for reuse.
	/// </summary>
	public void Despawn(Transform instance) {
		if (!this.spawned.Remove(instance)) {
			return;
		}
		instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
		instance.gameObject.SetActive(false);
		instance.SetParent(transform, false);

		List<Transform> free;
		Transform prefab = this.prefabOf[instance];
		if (!this.despawned.TryGetValue(prefab, out free)) {
			free = new List<Transform>();
			this.despawned[prefab] = free;
		}
		free.Add(instance);
	}

	void OnDestroy() {
		PoolManager.Pools.Remove(this);
	}

	public IEnumerator<Transform> GetEnumerator() {
		return this.spawned.GetEnumerator();
	}

	IEnumerator IEnumerable.GetEnumerator() {
		return GetEnumerator();
	}
}

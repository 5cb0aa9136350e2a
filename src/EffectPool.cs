using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns effects by name from Resources ("Effects/" + name) and recycles them through a pool.
/// Created on first use and kept across scenes.
/// </summary>
public class EffectPool : MonoBehaviour {
	const string EFFECTS_PATH = "Effects/";

	static EffectPool instance;

	readonly Dictionary<string, SpawnedEffect> prefabs = new Dictionary<string, SpawnedEffect>();
	readonly List<SpawnedEffect> playing = new List<SpawnedEffect>();
	SpawnPool pool;

	public static EffectPool Instance {
		get {
			if (instance == null) {
				var go = new GameObject("EffectPool");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<EffectPool>();
			}
			return instance;
		}
	}

	public bool AnyEffectsPlaying {
		get { return this.playing.Count > 0; }
	}

	void Awake() {
		this.pool = PoolManager.Pools.Create("effects", gameObject);
	}

	public SpawnedEffect SpawnEffect(string name, Vector3 position, int layer, params object[] parameters) {
		SpawnedEffect prefab;
		if (!this.prefabs.TryGetValue(name, out prefab)) {
			prefab = (SpawnedEffect)Resources.Load(EFFECTS_PATH + name, EffectType(name));
			this.prefabs[name] = prefab;
		}

		Transform spawned = this.pool.Spawn(prefab.transform);
		spawned.position = position;
		foreach (Transform t in spawned.GetComponentsInChildren<Transform>(true)) {
			t.gameObject.layer = layer;
		}

		SpawnedEffect effect = spawned.GetComponent<SpawnedEffect>();
		this.playing.Add(effect);
		effect.Play(parameters, () => {
			this.playing.Remove(effect);
			this.pool.Despawn(spawned);
		});
		return effect;
	}

	/// <summary>
	/// The effect's class: the SpawnedEffect named like it (name or name + "Effect"), else the
	/// blank SpawnedEffect.
	/// </summary>
	static Type EffectType(string name) {
		Type type = typeof(SpawnedEffect).Assembly.GetType(name) ?? typeof(SpawnedEffect).Assembly.GetType(name + "Effect");
		return type != null && typeof(SpawnedEffect).IsAssignableFrom(type) ? type : typeof(SpawnedEffect);
	}
}

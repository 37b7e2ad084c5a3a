// Stand-in for PoolManager, the Unity pooling package: a SpawnPool spawns its prefabs by reusing
// despawned instances or making new ones.
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager {
	public static Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
}

public class SpawnPool : MonoBehaviour {
	public Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
	Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
	List<Transform> despawned = new List<Transform>();

	// Registers under its GameObject's name, PoolManager's default poolName.
	void Awake() {
		PoolManager.Pools[name] = this;
	}

	public Transform Spawn(Transform prefab) {
		Transform instance = despawned.Find(t => prefabOf[t] == prefab);
		if (instance != null) {
			despawned.Remove(instance);
		} else {
			instance = (Transform)Instantiate(prefab);
			instance.parent = transform;
			prefabOf[instance] = prefab;
		}
		instance.gameObject.SetActiveRecursively(true);
		instance.gameObject.BroadcastMessage("OnSpawned");
		return instance;
	}

	public void Despawn(Transform instance) {
		instance.gameObject.BroadcastMessage("OnDespawned");
		instance.gameObject.SetActiveRecursively(false);
		despawned.Add(instance);
	}
}

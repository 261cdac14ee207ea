// Stand-in for the FastSpawn pooling asset: the pooled-object component with its spawn events, and the pool:
// spawning takes a free pooled copy of the prefab or instantiates one; unspawning deactivates it for reuse.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace pmjo.FastSpawn {
	public class FastSpawnObject : MonoBehaviour {
		public event Action OnSpawn;
		public event Action OnUnspawn;
		internal FastSpawnObject prefab;
		internal void RaiseSpawn() { if (OnSpawn != null) OnSpawn(); }
		internal void RaiseUnspawn() { if (OnUnspawn != null) OnUnspawn(); }
	}

	public static class FastSpawnPool {
		static readonly Dictionary<FastSpawnObject, List<FastSpawnObject>> free = new Dictionary<FastSpawnObject, List<FastSpawnObject>>();

		public static FastSpawnObject Spawn(FastSpawnObject prefab, Vector3 position, Quaternion rotation) {
			List<FastSpawnObject> pool;
			if (!free.TryGetValue(prefab, out pool)) free[prefab] = pool = new List<FastSpawnObject>();
			pool.RemoveAll(o => o == null);
			FastSpawnObject obj;
			if (pool.Count > 0) {
				obj = pool[pool.Count - 1];
				pool.RemoveAt(pool.Count - 1);
				obj.transform.position = position;
				obj.transform.rotation = rotation;
				obj.gameObject.SetActive(true);
			} else {
				obj = UnityEngine.Object.Instantiate(prefab, position, rotation) as FastSpawnObject;
				obj.prefab = prefab;
				obj.gameObject.SetActive(true);
			}
			obj.RaiseSpawn();
			return obj;
		}

		public static void Unspawn(FastSpawnObject obj) {
			if (obj == null || !obj.gameObject.activeSelf) return;
			obj.RaiseUnspawn();
			obj.gameObject.SetActive(false);
			if (obj.prefab == null) return;
			List<FastSpawnObject> pool;
			if (!free.TryGetValue(obj.prefab, out pool)) free[obj.prefab] = pool = new List<FastSpawnObject>();
			pool.Add(obj);
		}

	}
}

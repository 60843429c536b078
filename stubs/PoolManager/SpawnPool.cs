// Replacement for PoolManager (PathologicalGames): SpawnPool - spawns copies of prefabs, reusing despawned ones, and despawns them.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    /// <summary>
    /// A pool of prefab copies, known to PoolManager.Pools from Awake by poolName (when empty: the GameObject's
    /// name without "Pool" and "(Clone)"). Spawn reuses a despawned copy of the prefab or instantiates a new
    /// one (named "&lt;prefab&gt;(Clone)001", "002" ...), places it at the origin, activates it, puts it under the
    /// pool's transform and broadcasts OnSpawned (with the pool) to it. Despawn broadcasts OnDespawned and
    /// deactivates the copy, which stays where it is in the hierarchy until spawned again. A copy destroyed
    /// meanwhile is forgotten.
    /// </summary>
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";

        sealed class PrefabPool
        {
            public Transform prefab;
            public int made;
            public readonly List<Transform> spawned = new List<Transform>();
            public readonly List<Transform> despawned = new List<Transform>();
        }

        // Readonly, so a copy of the pool made with Instantiate starts empty.
        readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        internal string PoolName
        {
            get
            {
                if (!string.IsNullOrEmpty(poolName)) return poolName;
                return name.Replace("Pool", "").Replace("(Clone)", "");
            }
        }

        void Awake() { PoolManager.Pools.Add(this); }

        void OnDestroy() { PoolManager.Pools.Remove(this); }

        public Transform Spawn(Transform prefab)
        {
            if (prefab == null)
            {
                Debug.LogError("SpawnPool " + PoolName + ": no prefab was passed to Spawn.");
                return null;
            }
            PrefabPool pool = prefabPools.Find(p => p.prefab == prefab);
            if (pool == null)
            {
                pool = new PrefabPool { prefab = prefab };
                prefabPools.Add(pool);
            }
            pool.despawned.RemoveAll(t => t == null);
            Transform inst;
            if (pool.despawned.Count > 0)
            {
                inst = pool.despawned[0];
                pool.despawned.RemoveAt(0);
                inst.position = Vector3.zero;
                inst.rotation = Quaternion.identity;
                inst.gameObject.SetActive(true);
            }
            else
            {
                inst = Instantiate(prefab, Vector3.zero, Quaternion.identity);
                pool.made++;
                inst.name += pool.made.ToString("000");
                inst.gameObject.SetActive(true);
            }
            if (inst.parent != transform) inst.SetParent(transform, true);
            pool.spawned.Add(inst);
            inst.gameObject.BroadcastMessage("OnSpawned", this, SendMessageOptions.DontRequireReceiver);
            return inst;
        }

        /// <summary>Despawns a copy this pool spawned; anything else (a prefab, a copy already despawned) is only logged.</summary>
        public void Despawn(Transform instance)
        {
            if (instance == null) { Debug.LogError("SpawnPool " + PoolName + ": no instance was passed to Despawn."); return; }
            foreach (PrefabPool pool in prefabPools)
            {
                if (pool.spawned.Contains(instance))
                {
                    pool.spawned.Remove(instance);
                    pool.despawned.Add(instance);
                    instance.gameObject.BroadcastMessage("OnDespawned", this, SendMessageOptions.DontRequireReceiver);
                    instance.gameObject.SetActive(false);
                    return;
                }
                if (pool.despawned.Contains(instance))
                {
                    Debug.LogWarning("SpawnPool " + PoolName + ": " + instance.name + " has already been despawned.");
                    return;
                }
            }
            Debug.LogError("SpawnPool " + PoolName + ": " + instance.name + " was not spawned by this pool.");
        }

        /// <summary>Despawns every copy the pool has spawned and not despawned.</summary>
        public void DespawnAll()
        {
            foreach (PrefabPool pool in prefabPools)
            {
                pool.spawned.RemoveAll(t => t == null);
                foreach (Transform inst in pool.spawned.ToArray()) Despawn(inst);
            }
        }
    }
}

// Replacement for Core GameKit (DarkTonic.CoreGameKit): PoolBoss, the scene's pool that spawns prefab copies, reusing despawned ones.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.CoreGameKit
{
    /// <summary>
    /// The scene's pool. Items are named by their prefab's name: poolItems lists the prefabs Spawn finds by
    /// name; Spawn with a prefab Transform pools that prefab even when it is not listed. Spawn reuses a
    /// despawned copy or instantiates one, places and activates it and broadcasts OnSpawned; Despawn
    /// broadcasts OnDespawned, deactivates the copy and puts it back under the pool. Copies are named as
    /// their prefab.
    /// </summary>
    public class PoolBoss : MonoBehaviour
    {
        static PoolBoss instance;

        public List<Transform> poolItems = new List<Transform>();

        readonly Dictionary<string, Pool> pools = new Dictionary<string, Pool>();
        readonly Dictionary<Transform, Pool> copies = new Dictionary<Transform, Pool>(ReferenceEqualityComparer.Instance);

        class Pool
        {
            public Transform prefab;
            public readonly List<Transform> despawned = new List<Transform>();
        }

        static PoolBoss() { EngineHost.OnReset(() => instance = null); }

        /// <summary>The scene's PoolBoss (the first awake, else the first active one found), or null.</summary>
        public static PoolBoss Instance
        {
            get
            {
                if (instance == null) instance = FindObjectOfType<PoolBoss>();
                return instance;
            }
        }

        /// <summary>The transform of Instance, or null.</summary>
        public static Transform Trans
        {
            get
            {
                PoolBoss boss = Instance;
                return boss == null ? null : boss.transform;
            }
        }

        void Awake() { if (instance == null) instance = this; }

        public static Transform Spawn(Transform transToSpawn, Vector3 position, Quaternion rotation, Transform parentTransform)
        {
            PoolBoss boss = Instance;
            if (boss == null) { Debug.LogError("PoolBoss: there is no PoolBoss in the scene to spawn from."); return null; }
            if (transToSpawn == null) { Debug.LogError("PoolBoss: no Transform was passed to Spawn."); return null; }
            Pool pool;
            if (!boss.pools.TryGetValue(transToSpawn.name, out pool))
            {
                pool = new Pool { prefab = transToSpawn };
                boss.pools[transToSpawn.name] = pool;
            }
            return boss.SpawnFrom(pool, position, rotation, parentTransform);
        }

        public static Transform Spawn(string itemName, Vector3 position, Quaternion rotation, Transform parentTransform)
        {
            PoolBoss boss = Instance;
            if (boss == null) { Debug.LogError("PoolBoss: there is no PoolBoss in the scene to spawn from."); return null; }
            Pool pool;
            if (itemName == null || !boss.pools.TryGetValue(itemName, out pool))
            {
                Transform prefab = boss.poolItems.Find(p => p != null && p.name == itemName);
                if (prefab == null)
                {
                    Debug.LogError("PoolBoss: there is no item named '" + itemName + "' in the pool. Nothing spawned.");
                    return null;
                }
                pool = new Pool { prefab = prefab };
                boss.pools[itemName] = pool;
            }
            return boss.SpawnFrom(pool, position, rotation, parentTransform);
        }

        /// <summary>Returns a spawned copy to the pool. A Transform the pool did not spawn is left as it is, with an error.</summary>
        public static void Despawn(Transform transToDespawn)
        {
            if (transToDespawn == null) return;
            PoolBoss boss = Instance;
            Pool pool;
            if (boss == null || !boss.copies.TryGetValue(transToDespawn, out pool))
            {
                Debug.LogError("PoolBoss: '" + transToDespawn.name + "' was not spawned by PoolBoss. Not despawning.");
                return;
            }
            if (pool.despawned.Contains(transToDespawn)) return;
            pool.despawned.Add(transToDespawn);
            GameObject go = transToDespawn.gameObject;
            go.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            go.SetActive(false);
            transToDespawn.SetParent(boss.transform, true);
        }

        /// <summary>True for a copy the pool spawned and has not despawned since.</summary>
        internal static bool IsSpawned(Transform trans)
        {
            PoolBoss boss = Instance;
            Pool pool;
            return boss != null && boss.copies.TryGetValue(trans, out pool) && !pool.despawned.Contains(trans);
        }

        Transform SpawnFrom(Pool pool, Vector3 position, Quaternion rotation, Transform parentTransform)
        {
            pool.despawned.RemoveAll(t => t == null);
            Transform copy;
            if (pool.despawned.Count > 0)
            {
                copy = pool.despawned[0];
                pool.despawned.RemoveAt(0);
                copy.SetParent(parentTransform, true);
                copy.position = position;
                copy.rotation = rotation;
            }
            else
            {
                copy = Instantiate(pool.prefab, position, rotation, parentTransform);
                copy.name = pool.prefab.name;
                copies[copy] = pool;
            }
            copy.gameObject.SetActive(true);
            copy.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
            return copy;
        }
    }
}

/*
 * Spawns one option instance from a pool found by name and despawns it again; only the most recent
 * instance is tracked.
 */
using PathologicalGames;
using UnityEngine;

namespace Gacha {
    public class ItemOptionSpawner : MonoBehaviour{
        
        [SerializeField] protected string spawnPool;
        [SerializeField] protected Transform optionPrefab;
        protected Transform inst;

        /// <summary>
        /// Reparents the spawned instance under this spawner.
        /// </summary>
        public void Spawn(){
            inst = PoolManager.Pools [spawnPool].Spawn (optionPrefab);
            inst.SetParent (transform);
        }

        /// <summary>
        /// Despawns the instance from the last Spawn, so Spawn must run first.
        /// </summary>
        public void Despawn(){
            PoolManager.Pools [spawnPool].Despawn (inst);
        }
    }
}

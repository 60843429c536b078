using PathologicalGames;
using UnityEngine;

namespace Gacha {
    public class ItemOptionSpawner : MonoBehaviour{
        
        [SerializeField] protected string spawnPool;
        [SerializeField] protected Transform optionPrefab;

        /// <summary>
        /// Reparents the spawned instance's parent, not the instance itself.
        /// </summary>
        public void Spawn(){
            Transform inst = PoolManager.Pools [spawnPool].Spawn (optionPrefab);
            inst.parent.SetParent (transform);
        }

        public void Despawn(){
            PoolManager.Pools [spawnPool].Despawn (optionPrefab);
        }
    }
}

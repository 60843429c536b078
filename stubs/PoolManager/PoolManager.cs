// Replacement for PoolManager (PathologicalGames): PoolManager.Pools, the scene's spawn pools by name.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        /// <summary>Every awake SpawnPool, by its pool name.</summary>
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();

        static PoolManager() { EngineHost.OnReset(Pools.Clear); }
    }

    /// <summary>
    /// The awake SpawnPools, looked up by pool name when asked (so a name set after the pool awoke counts);
    /// an unknown name throws KeyNotFoundException, as a dictionary does.
    /// </summary>
    public class SpawnPoolsDict
    {
        readonly List<SpawnPool> pools = new List<SpawnPool>();

        public SpawnPool this[string key]
        {
            get
            {
                foreach (SpawnPool p in pools)
                    if (p != null && p.PoolName == key) return p;
                throw new KeyNotFoundException("PoolManager: there is no SpawnPool named '" + key + "'.");
            }
        }

        internal void Add(SpawnPool pool) { if (!pools.Contains(pool)) pools.Add(pool); }
        internal void Remove(SpawnPool pool) { pools.Remove(pool); }
        internal void Clear() { pools.Clear(); }
    }
}

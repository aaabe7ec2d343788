// Stand-in for PathologicalGames' PoolManager: the spawn pools by name; a pool asked for by a name it does not hold is made then.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
    }

    public class SpawnPoolsDict
    {
        private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                // Here a missing name makes a new pool, unlike PoolManager, whose indexer throws
                // KeyNotFoundException.
                if (!pools.TryGetValue(poolName, out SpawnPool pool) || pool == null)
                {
                    GameObject go = new GameObject(poolName);
                    pool = go.AddComponent<SpawnPool>();
                    pool.poolName = poolName;
                    Add(pool);
                }
                return pool;
            }
        }

        internal void Add(SpawnPool pool)
        {
            pools[pool.poolName] = pool;
        }

        internal void Remove(SpawnPool pool)
        {
            if (pools.TryGetValue(pool.poolName, out SpawnPool held) && ReferenceEquals(held, pool))
            {
                pools.Remove(pool.poolName);
            }
        }
    }
}

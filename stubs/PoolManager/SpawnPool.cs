// Stand-in for PathologicalGames' SpawnPool: spawns prefabs by name under the pool's object, reusing despawned instances.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        // The prefabs the pool knows; a name not listed is loaded from Resources under prefabFolder.
        public List<Transform> prefabs = new List<Transform>();
        public string prefabFolder = "Prefab/Pool/";

        private readonly Dictionary<string, List<Transform>> despawned = new Dictionary<string, List<Transform>>();
        private readonly Dictionary<Transform, string> spawned = new Dictionary<Transform, string>();

        void Awake()
        {
            if (string.IsNullOrEmpty(poolName))
            {
                // Only "(Clone)" is stripped here, unlike PoolManager's SpawnPool, which also
                // drops "Pool" from the object's name.
                poolName = gameObject.name.Replace("(Clone)", "");
            }
            PoolManager.Pools.Add(this);
        }

        void OnDestroy()
        {
            PoolManager.Pools.Remove(this);
        }

        public Transform Spawn(string prefabName)
        {
            Transform inst = null;
            if (despawned.TryGetValue(prefabName, out List<Transform> free))
            {
                free.RemoveAll(t => t == null);
                if (free.Count > 0)
                {
                    inst = free[free.Count - 1];
                    free.RemoveAt(free.Count - 1);
                }
            }
            if (inst == null)
            {
                Transform prefab = FindPrefab(prefabName);
                if (prefab == null)
                {
                    Debug.LogError("SpawnPool " + poolName + ": no prefab named " + prefabName);
                    return null;
                }
                inst = Instantiate(prefab, transform);
                inst.name = prefabName;
            }
            spawned[inst] = prefabName;
            inst.gameObject.SetActive(true);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.TryGetValue(instance, out string prefabName))
            {
                Debug.LogWarning("SpawnPool " + poolName + ": " + instance.name + " was not spawned by this pool");
                return;
            }
            spawned.Remove(instance);
            instance.gameObject.SetActive(false);
            if (!despawned.TryGetValue(prefabName, out List<Transform> free))
            {
                free = new List<Transform>();
                despawned[prefabName] = free;
            }
            free.Add(instance);
        }

        public bool IsSpawned(Transform instance)
        {
            return instance != null && spawned.ContainsKey(instance);
        }

        private Transform FindPrefab(string prefabName)
        {
            foreach (Transform p in prefabs)
            {
                if (p != null && p.name == prefabName)
                {
                    return p;
                }
            }
            // The Resources fallback exists only in this stub; PoolManager's SpawnPool spawns by
            // name only from prefabs it already holds.
            GameObject go = Resources.Load(prefabFolder + prefabName) as GameObject;
            if (go == null)
            {
                return null;
            }
            prefabs.Add(go.transform);
            return go.transform;
        }
    }
}

// Stand-in for PathologicalGames' PoolManager: named pools made on demand; Spawn instantiates a prefab
// (loaded from Resources by name) or reuses a despawned instance; Despawn deactivates.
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
        readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

        public SpawnPool this[string poolName]
        {
            get
            {
                SpawnPool pool;
                if (!pools.TryGetValue(poolName, out pool) || pool == null)
                {
                    pool = new GameObject(poolName).AddComponent<SpawnPool>();
                    pool.poolName = poolName;
                    pools[poolName] = pool;
                }
                return pool;
            }
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        readonly List<Transform> spawned = new List<Transform>();
        readonly List<Transform> despawned = new List<Transform>();
        readonly Dictionary<Transform, string> prefabOf = new Dictionary<Transform, string>();

        public Transform Spawn(string prefabName)
        {
            despawned.RemoveAll(t => t == null);
            spawned.RemoveAll(t => t == null);
            Transform inst = despawned.Find(t => prefabOf[t] == prefabName);
            if (inst != null) despawned.Remove(inst);
            else
            {
                Transform prefab;
                if (!prefabs.TryGetValue(prefabName, out prefab) || prefab == null)
                    prefabs[prefabName] = prefab = Resources.Load<GameObject>(prefabName).transform;
                inst = Object.Instantiate(prefab.gameObject).transform;
                inst.name = prefabName;
                prefabOf[inst] = prefabName;
            }
            inst.parent = transform;
            inst.gameObject.SetActive(true);
            spawned.Add(inst);
            return inst;
        }

        public void Despawn(Transform instance)
        {
            if (instance == null || !spawned.Remove(instance)) return;
            instance.gameObject.SetActive(false);
            instance.parent = transform;
            despawned.Add(instance);
        }

        public void DespawnAll()
        {
            foreach (Transform t in spawned.ToArray()) Despawn(t);
        }
    }
}

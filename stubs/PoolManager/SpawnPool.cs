// Stand-in for PoolManager (PathologicalGames): pools that build instances from registered prefab builders and reuse despawned ones.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public Dictionary<string, Func<Transform>> prefabs = new Dictionary<string, Func<Transform>>();
        private readonly Dictionary<Transform, string> prefabOf = new Dictionary<Transform, string>();
        private readonly Dictionary<Transform, int> spawned = new Dictionary<Transform, int>();
        private int spawnCount;

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        public Transform Spawn(string prefabName, Transform parent = null)
        {
            var instance = prefabOf.Keys.FirstOrDefault(t => prefabOf[t] == prefabName && !spawned.ContainsKey(t));
            if (instance == null)
            {
                Engine.Build(() => instance = prefabs[prefabName]());
                prefabOf[instance] = prefabName;
            }
            instance.SetParent(parent ?? transform);
            instance.position = Vector3.zero;
            instance.rotation = Quaternion.identity;
            spawned[instance] = ++spawnCount;
            instance.gameObject.SetActive(true);
            return instance;
        }

        public void Despawn(Transform instance)
        {
            if (!spawned.Remove(instance))
                return;
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
        }

        public void Despawn(Transform instance, float seconds)
        {
            if (!spawned.TryGetValue(instance, out int spawn))
                return;
            Engine.Schedule(seconds, () =>
            {
                if (spawned.TryGetValue(instance, out int now) && now == spawn)
                    Despawn(instance);
            });
        }

        public bool IsSpawned(Transform instance) => spawned.ContainsKey(instance);

        public void DespawnAll()
        {
            foreach (var instance in spawned.Keys.ToList())
                Despawn(instance);
        }
    }
}

// Stand-in for PoolManager (PathologicalGames), the asset-store object pool: pools registered by
// name, spawning a despawned copy of a prefab again or a new one, despawning by deactivating.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        readonly Dictionary<Transform, GameObject> prefabs = new Dictionary<Transform, GameObject>();
        readonly Dictionary<GameObject, Queue<Transform>> despawned = new Dictionary<GameObject, Queue<Transform>>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        public Transform Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            Transform instance;
            if (despawned.TryGetValue(prefab, out Queue<Transform> queue) && queue.Count > 0)
            {
                instance = queue.Dequeue();
            }
            else
            {
                instance = Instantiate(prefab).transform;
                prefabs[instance] = prefab;
            }
            instance.position = position;
            instance.rotation = rotation;
            instance.gameObject.SetActive(true);
            return instance;
        }

        // The instance waits in its prefab's queue to be spawned again.
        public void Despawn(Transform instance)
        {
            instance.gameObject.SetActive(false);
            GameObject prefab = prefabs[instance];
            if (!despawned.ContainsKey(prefab))
            {
                despawned[prefab] = new Queue<Transform>();
            }
            despawned[prefab].Enqueue(instance);
        }
    }
}

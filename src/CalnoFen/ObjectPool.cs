using System.Collections.Generic;
using UnityEngine;

namespace CalnoFen
{
    /// <summary>
    /// Objects put back under a key are handed out again before a new clone of the prefab of that
    /// name is made.
    /// </summary>
    public class ObjectPool : Singleton<ObjectPool>
    {
        public GameObject[] prefabs;

        Dictionary<string, Queue<GameObject>> pool = new Dictionary<string, Queue<GameObject>>();

        public GameObject GetObject(string key)
        {
            Queue<GameObject> queue;
            if (pool.TryGetValue(key, out queue) && queue.Count > 0)
            {
                return queue.Dequeue();
            }
            foreach (GameObject prefab in prefabs)
            {
                if (prefab.name == key)
                {
                    return Instantiate(prefab, transform);
                }
            }
            Debug.LogError("ObjectPool: no prefab named " + key);
            return null;
        }

        public void AddObject(string key, GameObject obj)
        {
            if (!pool.ContainsKey(key))
            {
                pool[key] = new Queue<GameObject>();
            }
            pool[key].Enqueue(obj);
        }
    }
}

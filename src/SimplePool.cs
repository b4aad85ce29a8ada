using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps despawned copies of prefabs to spawn again instead of making new ones.
/// </summary>
public static class SimplePool
{
    static Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
    static Dictionary<GameObject, GameObject> prefabs = new Dictionary<GameObject, GameObject>();

    /// <summary>
    /// A despawned copy of the prefab, active again, or a new copy.
    /// </summary>
    public static GameObject Spawn(GameObject prefab)
    {
        Stack<GameObject> pool;
        if (pools.TryGetValue(prefab, out pool))
        {
            while (pool.Count > 0)
            {
                // Copies go with their scene, so a dead one is dropped.
                GameObject old = pool.Pop();
                if (old != null)
                {
                    old.SetActive(true);
                    return old;
                }
            }
        }
        GameObject copy = Object.Instantiate(prefab);
        prefabs[copy] = prefab;
        return copy;
    }

    /// <summary>
    /// Puts a spawned copy away, inactive and out of its parent; anything else is left alone.
    /// </summary>
    public static void Despawn(GameObject obj)
    {
        GameObject prefab;
        if (obj == null || !obj.activeSelf || !prefabs.TryGetValue(obj, out prefab))
        {
            return;
        }
        obj.SetActive(false);
        obj.transform.SetParent(null, false);
        if (!pools.ContainsKey(prefab))
        {
            pools[prefab] = new Stack<GameObject>();
        }
        pools[prefab].Push(obj);
    }
}

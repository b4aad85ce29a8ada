using UnityEngine;

public static class SimplePool
{
    public static GameObject Spawn(GameObject prefab) { return Object.Instantiate(prefab); }
    public static void Despawn(GameObject obj) { Object.Destroy(obj); }
}

using System.Collections;
using UnityEngine;

public class UtilityEditor : MonoBehaviour
{
    public static bool down;
    public static float time;

    public static void DestroyAround_X2(GameObject obj) { }
    public static void RowAndColumnLighting(GameObject obj) { }
    public static void RowAndColumnLighting_X3(GameObject obj) { }
    public static IEnumerator DestroyAll() { yield break; }
    public static IEnumerator DestroyAllType(GameObject obj) { yield break; }
    public static IEnumerator DestroyAllType_Power_Boom(GameObject obj) { yield break; }
    public static IEnumerator DestroyAllType_Power_NgangDoc(GameObject obj) { yield break; }
    public static void addLighting() { }
}

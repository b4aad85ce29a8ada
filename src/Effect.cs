using UnityEngine;

public class Effect : MonoBehaviour
{
    public static Effect Instance;
    public static int SetCount;
    public static int bonusLighting;

    public void SpawnEffect(Vector3 pos, EFFECT_TYPE type, int jewelType) { }
}

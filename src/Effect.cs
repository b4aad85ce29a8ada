using System.Collections;
using UnityEngine;

/// <summary>
/// Shows pooled effect objects, one prefab per EFFECT_TYPE, each gone again after a moment.
/// </summary>
public class Effect : MonoBehaviour
{
    public static Effect Instance;
    public static int SetCount;
    public static int bonusLighting;

    public GameObject[] Effects;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Shows the effect at pos; its Animator state is the jewel type, for its colour.
    /// </summary>
    public void SpawnEffect(Vector3 pos, EFFECT_TYPE type, int jewelType)
    {
        GameObject effect = SimplePool.Spawn(Effects[(int)type]);
        effect.transform.parent = transform;
        effect.transform.position = pos;
        effect.GetComponent<Animator>().SetInteger("state", jewelType);
        StartCoroutine(Hide(effect));
    }

    IEnumerator Hide(GameObject effect)
    {
        yield return new WaitForSeconds(0.5f);
        SimplePool.Despawn(effect);
    }
}

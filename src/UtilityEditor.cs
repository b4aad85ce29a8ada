using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Input lock (down), the round's time, and the blasts of the special swaps and of the win bonus.
/// </summary>
public class UtilityEditor : MonoBehaviour
{
    public static bool down;
    public static float time;

    /// <summary>
    /// Blasts one cell: its effect goes, or else its jewel is destroyed. A rainbow caught so
    /// clears one random type.
    /// </summary>
    public static void Hit(int x, int y)
    {
        if (x < 0 || x > 6 || y < 0 || y > 8)
        {
            return;
        }
        if (CellScript.map[x, y] > 10)
        {
            CellScript.Cells[x, y].GetComponent<Cell>().RemoveCellEffect();
            return;
        }
        GameObject go = JewelSpawn.JewelList[x, y];
        if (go != null)
        {
            go.GetComponent<Jewel>().Destroying();
            if (go.GetComponent<Jewel>().PowerUp == 9)
            {
                DestroyType(Random.Range(0, 6));
            }
        }
    }

    /// <summary>
    /// Blasts every cell from (x0, y0) to (x1, y1); cells off the board are left out.
    /// </summary>
    public static void Blast(int x0, int y0, int x1, int y1)
    {
        for (int x = x0; x <= x1; x++)
        {
            for (int y = y0; y <= y1; y++)
            {
                Hit(x, y);
            }
        }
    }

    /// <summary>
    /// Two bombs: the 5x5 around.
    /// </summary>
    public static void DestroyAround_X2(GameObject obj)
    {
        Vector2 p = obj.GetComponent<Jewel>().PosMap;
        Effect.Instance.SpawnEffect(obj.transform.position, EFFECT_TYPE.NO_1, obj.GetComponent<Jewel>().type);
        Sound.Instance.boom();
        Blast((int)p.x - 2, (int)p.y - 2, (int)p.x + 2, (int)p.y + 2);
    }

    /// <summary>
    /// Two blasts: the row and the column.
    /// </summary>
    public static void RowAndColumnLighting(GameObject obj)
    {
        Vector2 p = obj.GetComponent<Jewel>().PosMap;
        Blast(0, (int)p.y, 6, (int)p.y);
        Blast((int)p.x, 0, (int)p.x, 8);
    }

    /// <summary>
    /// A bomb and a blast: three rows and three columns around where the jewel stands.
    /// </summary>
    public static void RowAndColumnLighting_X3(GameObject obj)
    {
        int x = (int)obj.transform.position.x;
        int y = (int)obj.transform.position.y;
        Blast(0, y - 1, 6, y + 1);
        Blast(x - 1, 0, x + 1, 8);
    }

    /// <summary>
    /// Two rainbows: every jewel.
    /// </summary>
    public static IEnumerator DestroyAll()
    {
        Blast(0, 0, 6, 8);
        yield break;
    }

    /// <summary>
    /// A rainbow and a jewel: every jewel of that jewel's type.
    /// </summary>
    public static IEnumerator DestroyAllType(GameObject obj)
    {
        DestroyType(obj.GetComponent<Jewel>().type);
        yield break;
    }

    public static void DestroyType(int type)
    {
        foreach (Jewel jewel in OfType(type))
        {
            Effect.Instance.SpawnEffect(jewel.transform.position, EFFECT_TYPE.TIA, type);
            Hit((int)jewel.PosMap.x, (int)jewel.PosMap.y);
        }
    }

    /// <summary>
    /// A rainbow and a bomb: every jewel of the bomb's type becomes a bomb, then fires.
    /// </summary>
    public static IEnumerator DestroyAllType_Power_Boom(GameObject obj)
    {
        return PowerAndFire(obj.GetComponent<Jewel>().type, false);
    }

    /// <summary>
    /// A rainbow and a blast: every jewel of the blast's type becomes a row or column blast, then
    /// fires.
    /// </summary>
    public static IEnumerator DestroyAllType_Power_NgangDoc(GameObject obj)
    {
        return PowerAndFire(obj.GetComponent<Jewel>().type, true);
    }

    static IEnumerator PowerAndFire(int type, bool blast)
    {
        List<Jewel> jewels = OfType(type);
        foreach (Jewel jewel in jewels)
        {
            jewel.DoPowerUp(blast ? Random.Range(2, 4) : 1);
        }
        Sound.Instance.No_9();
        yield return new WaitForSeconds(0.3f);
        foreach (Jewel jewel in jewels)
        {
            if (jewel != null && !jewel.isDestroy)
            {
                Hit((int)jewel.PosMap.x, (int)jewel.PosMap.y);
            }
        }
    }

    /// <summary>
    /// The live jewels of that type; of type -1, the plain ones.
    /// </summary>
    static List<Jewel> OfType(int type)
    {
        List<Jewel> jewels = new List<Jewel>();
        foreach (GameObject go in JewelSpawn.JewelList)
        {
            Jewel jewel = go != null ? go.GetComponent<Jewel>() : null;
            if (jewel != null && !jewel.isDestroy && (type < 0 ? jewel.PowerUp == 0 : jewel.type == type))
            {
                jewels.Add(jewel);
            }
        }
        return jewels;
    }

    /// <summary>
    /// The win bonus: one plain jewel becomes a row or column blast.
    /// </summary>
    public static void addLighting()
    {
        List<Jewel> plain = OfType(-1);
        if (plain.Count > 0)
        {
            Jewel jewel = plain[Random.Range(0, plain.Count)];
            jewel.DoPowerUp(Random.Range(2, 4));
            Effect.Instance.SpawnEffect(jewel.transform.position, EFFECT_TYPE.NO_1, jewel.type);
            Effect.bonusLighting++;
        }
    }
}

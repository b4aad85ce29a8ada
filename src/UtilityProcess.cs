using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On GameManager's object: while JewelSpawn.spawnStart, drops the jewels into the empty cells
/// below them, fills the top with new ones and checks the moved jewels for new lines once they
/// land.
/// </summary>
public class UtilityProcess : MonoBehaviour
{
    private List<Jewel> moved = new List<Jewel>();

    void Update()
    {
        if (!JewelSpawn.spawnStart)
        {
            return;
        }
        bool busy = false;
        for (int x = 0; x < 7; x++)
        {
            int empty = 0;
            for (int y = 0; y < 9; y++)
            {
                GameObject go = JewelSpawn.JewelList[x, y];
                if (go == null)
                {
                    empty++;
                }
                else if (empty > 0)
                {
                    JewelSpawn.JewelList[x, y] = null;
                    Drop(go, x, y, y - empty);
                }
            }
            // New jewels start above the board, in the order they will stack.
            for (int i = 0; i < empty; i++)
            {
                Drop(JewelSpawn.Instance.NewJewel(x, 9 + i, Random.Range(0, 6)), x, -1, 9 - empty + i);
            }
            busy = busy || empty > 0;
        }

        foreach (Jewel jewel in moved.ToArray())
        {
            if (jewel == null || jewel.isDestroy)
            {
                moved.Remove(jewel);
            }
            else if ((Vector2)jewel.transform.localPosition == new Vector2(jewel.X, jewel.Y))
            {
                moved.Remove(jewel);
                jewel.JewelProcessing();
            }
        }
        // The hint waits until the board has settled.
        if (busy || moved.Count > 0)
        {
            GameManager.supportTimeRp = Mathf.Max(GameManager.supportTimeRp, 0.5f);
        }
    }

    void Drop(GameObject go, int x, int from, int to)
    {
        JewelSpawn.JewelList[x, to] = go;
        Jewel jewel = go.GetComponent<Jewel>();
        jewel.PosMap = new Vector2(x, to);
        jewel.X = x;
        jewel.Y = to;
        if (!moved.Contains(jewel))
        {
            moved.Add(jewel);
        }
        // The selection border follows a selected jewel; under a cell effect it goes away.
        if (from >= 0 && go == GameManager.Instance.JewelSelected)
        {
            Transform border = CellScript.Border(new Vector2(x, from));
            if (border != null && CellScript.map[x, to] > 10)
            {
                SimplePool.Despawn(border.gameObject);
            }
            else if (border != null)
            {
                border.parent = CellScript.Cells[x, to].transform;
                border.localPosition = new Vector3(0, 0, -1.1f);
            }
        }
    }
}

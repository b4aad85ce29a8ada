using UnityEngine;

/// <summary>
/// Finds a move for the hint on a copy of the board: two neighbours whose swap makes a line, or
/// a rainbow and a neighbour. Jewels under a cell effect cannot be tapped, so they never move.
/// </summary>
public class Supporter
{
    private VirtualJewel[,] board = new VirtualJewel[7, 9];

    public void SetVirtualJewel()
    {
        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 9; y++)
            {
                VirtualJewel v = new VirtualJewel();
                v.x = x;
                v.y = y;
                GameObject go = JewelSpawn.JewelList[x, y];
                if (go != null && !go.GetComponent<Jewel>().isDestroy)
                {
                    v.type = go.GetComponent<Jewel>().type;
                }
                board[x, y] = v;
            }
        }
    }

    /// <summary>
    /// The two jewels of a move, a rainbow first; two nulls when there is none.
    /// </summary>
    public GameObject[] MoveSupportGameObject()
    {
        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 9; y++)
            {
                for (int d = 0; d < 2; d++)
                {
                    int x2 = x + 1 - d;
                    int y2 = y + d;
                    if (x2 > 6 || y2 > 8 || !Movable(board[x, y]) || !Movable(board[x2, y2]))
                    {
                        continue;
                    }
                    VirtualJewel a = board[x, y];
                    VirtualJewel b = board[x2, y2];
                    if (b.type == 9)
                    {
                        return Pair(b, a);
                    }
                    if (a.type == 9 || MakesLine(a, b))
                    {
                        return Pair(a, b);
                    }
                }
            }
        }
        return new GameObject[2];
    }

    bool Movable(VirtualJewel v)
    {
        return v.type >= 0 && CellScript.map[v.x, v.y] <= 10;
    }

    bool MakesLine(VirtualJewel a, VirtualJewel b)
    {
        int type = a.type;
        a.type = b.type;
        b.type = type;
        bool line = InLine(a) || InLine(b);
        b.type = a.type;
        a.type = type;
        return line;
    }

    bool InLine(VirtualJewel v)
    {
        return Count(v, 1, 0) + Count(v, -1, 0) >= 2 || Count(v, 0, 1) + Count(v, 0, -1) >= 2;
    }

    int Count(VirtualJewel v, int dx, int dy)
    {
        int n = 0;
        for (int x = v.x + dx, y = v.y + dy; x >= 0 && x < 7 && y >= 0 && y < 9 && board[x, y].type == v.type; x += dx, y += dy)
        {
            n++;
        }
        return n;
    }

    GameObject[] Pair(VirtualJewel a, VirtualJewel b)
    {
        return new GameObject[] { JewelSpawn.JewelList[a.x, a.y], JewelSpawn.JewelList[b.x, b.y] };
    }
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds the cells of one type on a line of the board.
/// </summary>
public class JewelController : MonoBehaviour
{
    /// <summary>
    /// The cell (column, row) and the cells of that type running on from it along the row, up to
    /// two each way. BackChecker takes the two swapped cells out and needs two more close by.
    /// </summary>
    public static List<Vector2> RowChecker(int type, int row, int column)
    {
        return Line(type, column, row, 1, 0, 2);
    }

    public static List<Vector2> ColumnChecker(int type, int column, int row)
    {
        return Line(type, column, row, 0, 1, 2);
    }

    /// <summary>
    /// The cell (x, y), then the cells of that type running on from it both ways along (dx, dy),
    /// up to reach cells each way.
    /// </summary>
    public static List<Vector2> Line(int type, int x, int y, int dx, int dy, int reach)
    {
        List<Vector2> cells = new List<Vector2>();
        cells.Add(new Vector2(x, y));
        for (int way = -1; way <= 1; way += 2)
        {
            for (int i = 1; i <= reach; i++)
            {
                int cx = x + dx * i * way;
                int cy = y + dy * i * way;
                if (cx < 0 || cx > 6 || cy < 0 || cy > 8 || !IsType(cx, cy, type))
                {
                    break;
                }
                cells.Add(new Vector2(cx, cy));
            }
        }
        return cells;
    }

    static bool IsType(int x, int y, int type)
    {
        GameObject go = JewelSpawn.JewelList[x, y];
        return go != null && !go.GetComponent<Jewel>().isDestroy && go.GetComponent<Jewel>().type == type;
    }
}

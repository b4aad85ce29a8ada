using System.Collections.Generic;
using UnityEngine;

public class JewelController : MonoBehaviour
{
    public static List<Vector2> RowChecker(int type, int row, int column) { return new List<Vector2>(); }
    public static List<Vector2> ColumnChecker(int type, int column, int row) { return new List<Vector2>(); }
}

using UnityEngine;

public class CellScript : MonoBehaviour
{
    public static GameObject[,] Cells = new GameObject[7, 9];
    public static int[,] map = new int[7, 9];
}

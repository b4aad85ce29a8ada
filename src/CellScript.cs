using System;
using UnityEngine;

/// <summary>
/// Builds the 7x9 cells of the board from the level's map. A map value above 10 is a cell with an
/// effect: a child "Cell-..." with a collider in front of its jewel. Arcade maps are one per world
/// in Resources/maps.txt; classic mode has no effects.
/// </summary>
public class CellScript : MonoBehaviour
{
    public static GameObject[,] Cells = new GameObject[7, 9];
    public static int[,] map = new int[7, 9];

    public GameObject CellPrefab;
    public GameObject EffectPrefab;

    void Start()
    {
        map = LoadMap();
        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 9; y++)
            {
                GameObject cell = Instantiate(CellPrefab, transform);
                cell.transform.localPosition = new Vector3(x, y, 0);
                Cells[x, y] = cell;
                if (map[x, y] > 10)
                {
                    GameObject effect = Instantiate(EffectPrefab, cell.transform);
                    effect.transform.localPosition = new Vector3(0, 0, -2);
                }
            }
        }
    }

    /// <summary>
    /// The world's map: nine lines of seven numbers, the top row first.
    /// </summary>
    static int[,] LoadMap()
    {
        int[,] m = new int[7, 9];
        if (GameState.Mode == (int)PlayMode.CLASSIC)
        {
            return m;
        }
        string[] lines = Resources.Load<TextAsset>("maps").text.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        for (int y = 0; y < 9; y++)
        {
            string[] row = lines[LevelHandler.world * 9 + 8 - y].Split(new[] { ' ', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            for (int x = 0; x < 7; x++)
            {
                m[x, y] = int.Parse(row[x]);
            }
        }
        return m;
    }

    /// <summary>
    /// The selection border that GameManager put on the cell, or null.
    /// </summary>
    public static Transform Border(Vector2 pos)
    {
        return Cells[(int)pos.x, (int)pos.y].transform.Find(GameManager.Instance.CellBorder.name);
    }
}

using UnityEngine;

/// <summary>
/// Reaches the play scene as a player does and sets the board up: every jewel plain, of type
/// (x + 2y) % 6, which makes no line and leaves no move, then single jewels changed.
/// </summary>
public abstract class BoardTest : GameTest
{
    protected static GameManager Game { get { return GameManager.Instance; } }

    protected static void Classic()
    {
        Click("btn_Classic");
        Wait(2.6f);
    }

    /// <summary>Level 1 of world 1, whose effects are on (2, 3), (4, 3), (2, 5) and (4, 5).</summary>
    protected static void Arcade()
    {
        Click("btn_Arcade");
        Wait(1f);
        Click("0");
        Wait(1f);
        Click("0");
        Wait(0.3f);
        Click("btn_Play");
        Wait(2.6f);
    }

    protected static Jewel J(int x, int y)
    {
        return JewelSpawn.JewelList[x, y].GetComponent<Jewel>();
    }

    protected static void Plain()
    {
        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 9; y++)
            {
                Set(x, y, (x + 2 * y) % 6);
            }
        }
    }

    protected static void Set(int x, int y, int type, int power = 0)
    {
        J(x, y).type = type;
        J(x, y).PowerUp = power;
    }

    /// <summary>Taps the first jewel, then its neighbour.</summary>
    protected static void Swap(int x1, int y1, int x2, int y2)
    {
        Commands.Tap(x1, y1);
        Commands.Tap(x2, y2);
    }

    protected static Jewel[,] Snapshot()
    {
        Jewel[,] all = new Jewel[7, 9];
        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 9; y++)
            {
                all[x, y] = J(x, y);
            }
        }
        return all;
    }

    protected static float Alpha(GameObject go)
    {
        return go.GetComponent<UIRect>().alpha;
    }
}

using UnityEngine;

/// <summary>
/// Makes the jewels: a whole new board when isRespawn is set, and single jewels for
/// UtilityProcess. spawnStart false stops new jewels.
/// </summary>
public class JewelSpawn : MonoBehaviour
{
    public static JewelSpawn Instance;
    public static GameObject[,] JewelList = new GameObject[7, 9];
    public static bool isRespawn;
    public static bool spawnStart;

    public GameObject JewelPrefab;

    void Awake()
    {
        // Static state outlives the last scene, so the board starts empty and stopped.
        Instance = this;
        JewelList = new GameObject[7, 9];
        isRespawn = false;
        spawnStart = false;
    }

    void Update()
    {
        if (isRespawn)
        {
            isRespawn = false;
            Respawn();
        }
    }

    /// <summary>
    /// Fills the whole board with jewels that make no line yet but leave a move, then lets the
    /// refill run.
    /// </summary>
    void Respawn()
    {
        GameObject selected = GameManager.Instance.JewelSelected;
        if (selected != null)
        {
            Transform border = CellScript.Border(selected.GetComponent<Jewel>().PosMap);
            if (border != null)
            {
                SimplePool.Despawn(border.gameObject);
            }
        }
        for (int x = 0; x < 7; x++)
        {
            for (int y = 0; y < 9; y++)
            {
                if (JewelList[x, y] != null)
                {
                    Destroy(JewelList[x, y]);
                }
                JewelList[x, y] = NewJewel(x, y, 0);
            }
        }
        Supporter sp = new Supporter();
        int tries = 0;
        do
        {
            for (int x = 0; x < 7; x++)
            {
                for (int y = 0; y < 9; y++)
                {
                    int type = Random.Range(0, 6);
                    while (Same(x - 1, y, x - 2, y, type) || Same(x, y - 1, x, y - 2, type))
                    {
                        type = (type + 1) % 6;
                    }
                    JewelList[x, y].GetComponent<Jewel>().type = type;
                }
            }
            sp.SetVirtualJewel();
        }
        while (sp.MoveSupportGameObject()[0] == null && ++tries < 50);
        spawnStart = true;
    }

    static bool Same(int x1, int y1, int x2, int y2, int type)
    {
        return x2 >= 0 && y2 >= 0 && JewelList[x1, y1].GetComponent<Jewel>().type == type && JewelList[x2, y2].GetComponent<Jewel>().type == type;
    }

    /// <summary>
    /// A new plain jewel standing at (x, y) of the board, its cell set to the same.
    /// </summary>
    public GameObject NewJewel(int x, int y, int type)
    {
        GameObject go = Instantiate(JewelPrefab, transform);
        go.transform.localPosition = new Vector3(x, y, -1);
        Jewel jewel = go.GetComponent<Jewel>();
        jewel.type = type;
        jewel.X = x;
        jewel.Y = y;
        jewel.PosMap = new Vector2(x, y);
        return go;
    }
}

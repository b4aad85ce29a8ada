using UnityEngine;

public class JewelSpawn : MonoBehaviour
{
    public static GameObject[,] JewelList = new GameObject[7, 9];
    public static bool isRespawn;
    public static bool spawnStart;
}

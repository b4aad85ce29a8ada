using UnityEngine;

public class BoosterHandler : MonoBehaviour
{
    public static BoosterHandler Instance;
    public int number_destroy;
    public int number_enchant;
    public int number_respawn;
    public int number_super;
    public bool isDestroy;
    public bool isEnchant;
    public bool isSuper;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
}

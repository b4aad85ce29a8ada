using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Made in the first scene and kept across scenes; holds the static state that the scenes read
/// and write, and the saved level list.
/// </summary>
public class GameState : MonoBehaviour
{
    public static GameState Instance;

    public bool isTest = false;
    public Sprite AvatarDefault;

    public static List<Player> DataPlayer = new List<Player>();
    public static Player currentPlayer = new Player();
    public static int current_Level = 0;
    public static Dictionary<string, ModelUser> DictDataTopPlayer = new Dictionary<string, ModelUser>();
    public static List<ModelUser> ListDataLeaderboard = new List<ModelUser>();

    public static string scene = ObjectTag.LOADING;
    public static int Mode = (int)PlayMode.SINGLE;
    public static float time = 0f;
    public static float TIMEPLAYER = 90f;
    public static long score = 0;
    public static int countShowRate = 0;

    // The first level of each world, and the end of the last one, as LevelHandler slices them.
    public static readonly int[] worldStart = { 0, 30, 60, 105, 150, 210, 297 };

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            LoadData();
        }
    }

    /// <summary>
    /// The first run makes the 297 levels, only level 1 unlocked, and saves them; later runs load
    /// the saved list.
    /// </summary>
    private void LoadData()
    {
        PlayerPrefsSerializer prefs = new PlayerPrefsSerializer();
        if (PlayerPrefs.HasKey(prefs.key))
        {
            DataPlayer = prefs.LoadPref();
            return;
        }

        for (int w = 0; w < worldStart.Length - 1; w++)
        {
            for (int i = worldStart[w]; i < worldStart[w + 1]; i++)
            {
                Player p = new Player();
                p.Level = i + 1;
                p.Name = i - worldStart[w] + 1;
                p.Stars = 0;
                p.HightScore = 0;
                p.Locked = i != 0;
                prefs.Maps.Add(p);
            }
        }
        prefs.SavePref();
        DataPlayer = prefs.Maps;
    }
}

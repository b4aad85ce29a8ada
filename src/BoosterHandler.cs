using UnityEngine;

/// <summary>
/// The booster bar: the counts are kept in PlayerPrefs, so boosters bought on the home screen
/// reach the play scene. A click arms destroy, enchant or super while a charge is left, and the
/// next tapped jewel takes it; respawn spends its charge at once on a new board.
/// </summary>
public class BoosterHandler : MonoBehaviour
{
    public static BoosterHandler Instance;

    public UILabel lbl_Destroy;
    public UILabel lbl_Enchant;
    public UILabel lbl_Respawn;
    public UILabel lbl_Super;

    public bool isDestroy;
    public bool isEnchant;
    public bool isSuper;

    public int number_destroy
    {
        get { return PlayerPrefs.GetInt("BOOSTER_DESTROY", 0); }
        set { Save("BOOSTER_DESTROY", lbl_Destroy, value); }
    }

    public int number_enchant
    {
        get { return PlayerPrefs.GetInt("BOOSTER_ENCHANT", 0); }
        set { Save("BOOSTER_ENCHANT", lbl_Enchant, value); }
    }

    public int number_respawn
    {
        get { return PlayerPrefs.GetInt("BOOSTER_RESPAWN", 0); }
        set { Save("BOOSTER_RESPAWN", lbl_Respawn, value); }
    }

    public int number_super
    {
        get { return PlayerPrefs.GetInt("BOOSTER_SUPER", 0); }
        set { Save("BOOSTER_SUPER", lbl_Super, value); }
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        lbl_Destroy.text = number_destroy.ToString();
        lbl_Enchant.text = number_enchant.ToString();
        lbl_Respawn.text = number_respawn.ToString();
        lbl_Super.text = number_super.ToString();
    }

    void Save(string key, UILabel label, int value)
    {
        label.text = value.ToString();
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Boosters work on a running board only.
    /// </summary>
    bool CanUse(int number)
    {
        return number > 0 && GameState.scene == ObjectTag.PLAY && JewelSpawn.spawnStart && !UtilityEditor.down;
    }

    public void btn_Destroy_Click()
    {
        Sound.Instance.click();
        isDestroy = CanUse(number_destroy);
    }

    public void btn_Enchant_Click()
    {
        Sound.Instance.click();
        isEnchant = CanUse(number_enchant);
    }

    public void btn_Super_Click()
    {
        Sound.Instance.click();
        isSuper = CanUse(number_super);
    }

    public void btn_Respawn_Click()
    {
        Sound.Instance.click();
        if (CanUse(number_respawn))
        {
            number_respawn -= 1;
            JewelSpawn.isRespawn = true;
        }
    }
}

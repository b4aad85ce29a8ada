/*
 * Runs the in-game diamond shop: it keeps the diamond balance in PlayerPrefs and mirrors it on a
 * label, spends diamonds on four booster types, passes the four pack buttons to the purchase
 * handler and starts reward videos. Opening the store fades the store and booster panels in and
 * shows the ad button only when an ad is ready. Closing it either hands back to the home screen or
 * resumes a paused game. A "not enough diamonds" message stays up for two seconds of real time.
 */
using UnityEngine;

public class StoreHandler : MonoBehaviour {

    /// <summary>
    /// Set by the first instance to wake. A later instance does not replace it and is not
    /// destroyed.
    /// </summary>
    public static StoreHandler Instance;
    /// <summary>
    /// Real time when the message was last shown; Update hides the message two seconds after this.
    /// </summary>
    private float timer;

    [Header("UI")]
    public GameObject UI_Message;
    [HideInInspector]
    public bool isOpen = false;

    /// <summary>
    /// Booster prices in diamonds.
    /// </summary>
    const int price_Destroy = 5;
    const int price_Enchant = 10;
    const int price_Respawn = 15;
    const int price_Super = 20;

    public GameObject btn_WatchAds;

    [Header("UI")]
    public GameObject UI_Store;
    public GameObject UI_Booster;

    public UILabel lbl_diamond;
    /// <summary>
    /// The getter re-reads the saved balance and refreshes the label on every read. The setter
    /// saves at once, so every purchase is written to disk immediately.
    /// </summary>
    public int diamond
    {
        get
        {
            _diamond = PlayerPrefs.GetInt("DIAMOND", 0);
            lbl_diamond.text = _diamond.ToString();
            return _diamond;
        }
        set
        {
            _diamond = value;
            lbl_diamond.text = _diamond.ToString();
            PlayerPrefs.SetInt("DIAMOND", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Cached balance that the buy buttons compare against. It is filled through the property, as
    /// ResetData does.
    /// </summary>
    private int _diamond;

    void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }

    // Use this for initialization
    void Start () {
	    ResetData();
	}
	
	// Update is called once per frame
	void Update () {

        // Real time is used so the message still closes while Time.timeScale is 0, as it may be
        // during a paused game.
        if (UI_Message.activeSelf)
        {
            if(Time.realtimeSinceStartup - timer > 2f)
            {
                UI_Message.SetActive(false);
            }
        }
	}

    private void ResetData()
    {
        timer = Time.realtimeSinceStartup;
        // Reading the property loads the saved balance into the cache and label, and writing it
        // back saves the same value.
        diamond = diamond;
        isOpen = false;
    }

    public void OnOpenStore_Click()
    {
        isOpen = true;
        // The ad button's visibility is decided once, when the store opens.
        OnShowButtonWatchAds(AdMobHandler.Instance.IsAdsReady());

        TweenAlpha.Begin(UI_Store, 0.5f, 1, 0);
        TweenAlpha.Begin(UI_Booster, 0.5f, 1, 0);
    }

    private void ShowMessage()
    {
        timer = Time.realtimeSinceStartup;
        UI_Message.SetActive(true);
    }

    public void OnShowButtonWatchAds(bool isActive)
    {
        btn_WatchAds.SetActive(isActive);
    }

    public void OnCloseStore_Click()
    {
        Sound.Instance.click();
        // Scenes other than home and play only close the store panel.
        if (GameState.scene == ObjectTag.HOME)
        {
            HomeHandler.Instance.OnCloseStore();
            TweenAlpha.Begin(UI_Booster, 0.5f, 0, 0);
        }
        else if(GameState.scene == ObjectTag.PLAY)
        {
            // Undoes the pause that play mode is in while the store is open: clears the flags and
            // restores normal time.
            UtilityEditor.down = false;
            GameManager.isPause = false;
            GameManager.Instance.isRun = true;
            Time.timeScale = 1;
        }

        isOpen = false;
        TweenAlpha.Begin(UI_Store, 0.5f, 0, 0);
    }

    #region IAP

    public void btn_BuyPack_1_Click()
    {
        Sound.Instance.click();
        IAPHandler.Instance.OnBuyPack_1();
    }

    public void btn_BuyPack_2_Click()
    {
        Sound.Instance.click();
        IAPHandler.Instance.OnBuyPack_2();
    }

    public void btn_BuyPack_3_Click()
    {
        Sound.Instance.click();
        IAPHandler.Instance.OnBuyPack_3();
    }

    public void btn_BuyPack_4_Click()
    {
        Sound.Instance.click();
        IAPHandler.Instance.OnBuyPack_4();
    }

    public void btn_BuyDestroy_Click()
    {
        Sound.Instance.click();
        // The check is inclusive and uses the cached balance. For example, with 12 diamonds
        // Enchant (10) leaves 2, and Respawn (15) shows the message instead.
        if (_diamond >= price_Destroy)
        {
            // The setter saves the new balance before the booster count is raised.
            diamond -= price_Destroy;
            APIService.Tracking(SystemInfo.deviceModel, TRACKING.BUY_BOOSTER_1, string.Empty);
            BoosterHandler.Instance.number_destroy += 1;
        }
        else
        {
            ShowMessage();
        }
    }

    public void btn_BuyEnchant_Click()
    {
        Sound.Instance.click();
        if (_diamond >= price_Enchant)
        {
            diamond -= price_Enchant;
            APIService.Tracking(SystemInfo.deviceModel, TRACKING.BUY_BOOSTER_2, string.Empty);
            BoosterHandler.Instance.number_enchant += 1;
        }
        else
        {
            ShowMessage();
        }
    }

    public void btn_BuyRespawn_Click()
    {
        Sound.Instance.click();
        if (_diamond >= price_Respawn)
        {
            diamond -= price_Respawn;
            APIService.Tracking(SystemInfo.deviceModel, TRACKING.BUY_BOOSTER_3, string.Empty);
            BoosterHandler.Instance.number_respawn += 1;
        }
        else
        {
            ShowMessage();
        }
    }

    public void btn_BuySuper_Click()
    {
        Sound.Instance.click();
        if (_diamond >= price_Super)
        {
            diamond -= price_Super;
            APIService.Tracking(SystemInfo.deviceModel, TRACKING.BUY_BOOSTER_4, string.Empty);
            BoosterHandler.Instance.number_super += 1;
        }
        else
        {
            ShowMessage();
        }
    }
    #endregion

    public void btn_WatchVideo_Click()
    {
        Sound.Instance.click();
        // The tracking call is made before the video is shown, so it counts requests rather than
        // completed views.
        APIService.Tracking(SystemInfo.deviceModel, TRACKING.WATCH_ADS, string.Empty);
        AdMobHandler.Instance.OnShowRewardVideo();
    }
}

/*
 * Exercises the store screen end to end by seeding the saved diamond count, restarting, clicking
 * named buttons and advancing time, then checking alpha values, saved prefs, tracked backend
 * events and log text. OpenStoreWith is the shared setup each test runs first. The tests cover
 * opening and closing against the home menu, buying with exact or too few diamonds, the pack and
 * video paths, and a bought booster carried into play.
 */
using UnityEngine;
using Xunit;

public class StoreTests : GameTest
{
    /// <summary>
    /// The tests treat an alpha of 1 as shown and 0 as hidden.
    /// </summary>
    static float Alpha(GameObject go)
    {
        return go.GetComponent<UIRect>().alpha;
    }

    void OpenStoreWith(int diamonds)
    {
        // The count is saved before Restart, so it is already in place when the game restarts.
        PlayerPrefs.SetInt("DIAMOND", diamonds);
        Restart();
        Click("btn_Store");
        // The 0.6-second wait comes before any alpha is checked.
        Wait(0.6f);
    }

    [Fact]
    public void StoreOpensAndClosesOnTheHomeScreen()
    {
        OpenStoreWith(0);
        StoreHandler store = StoreHandler.Instance;
        Assert.True(store.isOpen);
        Assert.Equal(1f, Alpha(store.UI_Store));
        Assert.Equal(1f, Alpha(store.UI_Booster));
        Assert.False(store.btn_WatchAds.activeSelf);
        Assert.Equal(0f, Alpha(HomeHandler.Instance.UI_Menu));

        Click("btn_CloseStore");
        Wait(0.6f);
        Assert.False(store.isOpen);
        Assert.Equal(0f, Alpha(store.UI_Store));
        Assert.Equal(0f, Alpha(store.UI_Booster));
        Assert.Equal(1f, Alpha(HomeHandler.Instance.UI_Menu));
    }

    [Fact]
    public void ExactlyEnoughDiamondsBuysTheBooster()
    {
        // The balance ends at 0 from 20, so this tests the boundary where the balance equals the
        // price exactly.
        OpenStoreWith(20);
        Click("btn_BuySuper");

        Assert.Equal(0, PlayerPrefs.GetInt("DIAMOND"));
        Assert.Equal("0", StoreHandler.Instance.lbl_diamond.text);
        Assert.Equal(1, BoosterHandler.Instance.number_super);
        Assert.False(StoreHandler.Instance.UI_Message.activeSelf);
        Assert.Contains("BUY_BOOSTER_4 ", Backend.Tracked);
    }

    [Fact]
    public void TooFewDiamondsShowsTheMessageForTwoSeconds()
    {
        OpenStoreWith(9);
        Click("btn_BuyEnchant");

        Assert.Equal(9, PlayerPrefs.GetInt("DIAMOND"));
        Assert.Equal(0, BoosterHandler.Instance.number_enchant);
        Assert.True(StoreHandler.Instance.UI_Message.activeSelf);
        // The waits of 1.9 and then 0.2 seconds bracket two seconds: the message is still shown at
        // 1.9 and gone by 2.1.
        Wait(1.9f);
        Assert.True(StoreHandler.Instance.UI_Message.activeSelf);
        Wait(0.2f);
        Assert.False(StoreHandler.Instance.UI_Message.activeSelf);
    }

    [Fact]
    public void APackIsNotPaidAndCreditsNothing()
    {
        OpenStoreWith(3);
        Click("btn_BuyPack_2");

        Assert.Equal(3, PlayerPrefs.GetInt("DIAMOND"));
        Assert.Contains("pack 2 unpaid", Log.ToString());
    }

    [Fact]
    public void WatchingAVideoIsTrackedAndShowsNothing()
    {
        OpenStoreWith(0);
        StoreHandler.Instance.btn_WatchVideo_Click();

        Assert.Contains("WATCH_ADS ", Backend.Tracked);
        Assert.Contains("no reward video ready", Log.ToString());
    }

    [Fact]
    public void ABoughtBoosterReachesPlayAndEscapeClosesTheStoreThereFirst()
    {
        // Five diamonds must cover this booster, since the count checked during play is 1.
        OpenStoreWith(5);
        Click("btn_BuyDestroy");
        Click("btn_CloseStore");
        Wait(0.6f);
        Click("btn_Classic");
        Wait(8f);
        Assert.Equal(1, BoosterHandler.Instance.number_destroy);
        Assert.Equal("1", BoosterHandler.Instance.lbl_Destroy.text);

        Click("btn_Pause");
        Wait(0.3f);
        Assert.Equal(0f, Time.timeScale);
        Click("btn_Store");
        Wait(0.6f);
        Assert.True(StoreHandler.Instance.isOpen);
        // Escape here is expected to close the store and also end the pause, so time scale returns
        // to 1.
        Input.PressKey(KeyCode.Escape);
        Wait(0.6f);
        Assert.False(StoreHandler.Instance.isOpen);
        Assert.Equal(0f, Alpha(StoreHandler.Instance.UI_Store));
        Assert.False(GameManager.isPause);
        Assert.True(GameManager.Instance.isRun);
        Assert.Equal(1f, Time.timeScale);
    }
}

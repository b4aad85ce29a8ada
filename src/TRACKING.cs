/// <summary>
/// Tracking event types; APIService sends them by member name.
/// </summary>
public enum TRACKING
{
    OPEN_APP,
    WORLD,
    ARCADE_LEVEL,
    ARCADE_LEVEL_DONE,
    ARCADE_LEVEL_LOSE,
    CLASSIC_LEVEL,
    CLASSIC_LEVEL_DONE,
    CLASSIC_LEVEL_LOSE,
    RATE_SHOW,
    RATE_CLICK,
    BUY_BOOSTER_1,
    BUY_BOOSTER_2,
    BUY_BOOSTER_3,
    BUY_BOOSTER_4,
    WATCH_ADS
}

/// <summary>
/// Tells APIManager which handler to run on a reply.
/// </summary>
public enum API
{
    LOGIN_FB,
    SYNC_DATA,
    LOGOUT,
    SET_SCORE,
    GET_LEADERBOARD,
    GET_LIST_FRIEND,
    GET_TOP_PLAYER,
    GET_LIST_TOP_PLAYER,
    TRACKING
}

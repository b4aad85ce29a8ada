/*
 * Builds form-encoded requests for a backend game service, one static method per call. Each method
 * creates a new WWWForm, writes the call's name into the "api" field and adds its parameters as
 * text fields. It then hands the form to APIManager.Instance.CallAPI, together with the shared
 * base URL and the API value that tags the request. Nothing is returned here, so any reply is
 * handled wherever APIManager deals with that API value.
 */
using MiniJSON;
using UnityEngine;

public class APIService
{
    /// <summary>
    /// Every request goes to this one endpoint; the "api" form field, not the path, selects the
    /// operation.
    /// </summary>
    private static string base_url = "https://backend.example/api/";
    public static void LoginFB(string fb_token)
    {
        WWWForm _wwwForm = new WWWForm();

        _wwwForm.AddField("api", "LoginFB");
        // game_id comes from APIManager and is sent only by LoginFB, GetLeaderboard, GetTopPlayer,
        // GetListTopPlayer and Tracking; the other calls identify the player by the session token
        // alone.
        _wwwForm.AddField("game_id", APIManager.Instance.game_id);
        _wwwForm.AddField("fb_token", fb_token);

        APIManager.Instance.CallAPI(base_url, _wwwForm, API.LOGIN_FB);
    }

    public static void SyncData(string token, string data)
    {
        WWWForm _wwwForm = new WWWForm();

        _wwwForm.AddField("api", "SyncData");
        _wwwForm.AddField("token", token);
        _wwwForm.AddField("data", data);

        APIManager.Instance.CallAPI(base_url, _wwwForm, API.SYNC_DATA);
    }

    public static void Logout(string token)
    {
        WWWForm _wwwForm = new WWWForm();

        _wwwForm.AddField("api", "Logout");
        _wwwForm.AddField("token", token);

        APIManager.Instance.CallAPI(base_url, _wwwForm, API.LOGOUT);
    }

    public static void SetScore(string token, string leaderboard_id, string score)
    {
        WWWForm _wwwForm = new WWWForm();

        _wwwForm.AddField("api", "SetScore");
        _wwwForm.AddField("token", token);
        _wwwForm.AddField("leaderboard_id", leaderboard_id);
        // The score arrives already formatted as a string, so the caller decides its number
        // format; nothing here parses or checks it.
        _wwwForm.AddField("score", score);

        APIManager.Instance.CallAPI(base_url, _wwwForm, API.SET_SCORE);
    }

    public static void GetLeaderboard(string token, string leaderboard_id, string limit)
    {
        WWWForm _wwwForm = new WWWForm();

        _wwwForm.AddField("api", "GetLeaderboard");
        _wwwForm.AddField("token", token);
        _wwwForm.AddField("game_id", APIManager.Instance.game_id);
        _wwwForm.AddField("leaderboard_id", leaderboard_id);
        // limit is likewise passed through as text without any check.
        _wwwForm.AddField("limit", limit);

        APIManager.Instance.CallAPI(base_url, _wwwForm, API.GET_LEADERBOARD);
    }

    public static void GetListFriend(string token)
    {
        WWWForm _wwwForm = new WWWForm();

        _wwwForm.AddField("api", "GetListFriend");
        _wwwForm.AddField("token", token);

        APIManager.Instance.CallAPI(base_url, _wwwForm, API.GET_LIST_FRIEND);
    }

    public static void GetTopPlayer(string token, string leaderboard_id)
    {
        WWWForm _wwwForm = new WWWForm();

        _wwwForm.AddField("api", "GetTopPlayer");
        _wwwForm.AddField("token", token);
        _wwwForm.AddField("game_id", APIManager.Instance.game_id);
        _wwwForm.AddField("leaderboard_id", leaderboard_id);

        APIManager.Instance.CallAPI(base_url, _wwwForm, API.GET_TOP_PLAYER);
    }

    public static void GetListTopPlayer(string token, string leaderboard_id)
    {
        WWWForm _wwwForm = new WWWForm();

        _wwwForm.AddField("api", "GetListTopPlayer");
        _wwwForm.AddField("token", token);
        _wwwForm.AddField("game_id", APIManager.Instance.game_id);
        _wwwForm.AddField("leaderboard_id", leaderboard_id);

        APIManager.Instance.CallAPI(base_url, _wwwForm, API.GET_LIST_TOP_PLAYER);
    }

    public static void Tracking(string device_type, TRACKING type, string value)
    {
        WWWForm _wwwForm = new WWWForm();

        _wwwForm.AddField("api", "Tracking");
        _wwwForm.AddField("game_id", APIManager.Instance.game_id);
        _wwwForm.AddField("device_type", device_type);
        // ToString on the enum sends the member's name, not its numeric value, so renaming a
        // TRACKING member changes what the server receives.
        _wwwForm.AddField("type", type.ToString());
        _wwwForm.AddField("value", value);

        APIManager.Instance.CallAPI(base_url, _wwwForm, API.TRACKING);
    }
}

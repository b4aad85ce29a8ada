/*
 * CallAPI starts a coroutine that posts the form and waits for the reply; a transport error, or an
 * "error" field in the JSON, ends it with only a log line. Otherwise the API tag picks the
 * handler. Login and logout set the static token and isLogin. The leaderboard and top-player
 * replies fill GameState's collections and then raise their events. Every other tag only logs the
 * reply text.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Posts APIService's forms to the backend and runs the reply's handler; made in the first scene
/// and kept across scenes.
/// </summary>
public class APIManager : MonoBehaviour
{
    public static APIManager Instance;

    public string game_id = "1";
    public static string token = string.Empty;
    public static bool isLogin = false;

    public delegate void APIManagerEvent();
    public static event APIManagerEvent OnGetListTopPlayer;
    public static event APIManagerEvent OnGetLeaderboard;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            // A new run starts logged out of the backend; a kept Facebook login logs in again.
            token = string.Empty;
            isLogin = false;
        }
    }

    public void CallAPI(string url, WWWForm form, API api)
    {
        // Returns at once; the reply is handled later in the coroutine, which runs on this object
        // kept across scenes.
        StartCoroutine(Post(url, form, api));
    }

    IEnumerator Post(string url, WWWForm form, API api)
    {
        WWW www = new WWW(url, form);
        yield return www;

        // A failed request or an error reply is only logged.
        if (!string.IsNullOrEmpty(www.error))
        {
            Debug.Log(api + " failed: " + www.error);
            yield break;
        }
        JSONObject json = new JSONObject(www.text);
        if (json.HasField("error"))
        {
            Debug.Log(api + " error: " + json.GetField("error").str);
            yield break;
        }

        switch (api)
        {
            case API.LOGIN_FB:
                token = json.GetField("token").str;
                isLogin = true;
                Debug.Log("logged in to the backend");
                break;
            case API.LOGOUT:
                token = string.Empty;
                isLogin = false;
                Debug.Log("logged out of the backend");
                break;
            case API.GET_LEADERBOARD:
                // Cleared first, so the list holds only this reply's entries; an empty data list
                // leaves it empty.
                GameState.ListDataLeaderboard.Clear();
                foreach (JSONObject entry in json.GetField("data").list)
                {
                    ModelUser mu = new ModelUser();
                    mu.ParseData(entry);
                    GameState.ListDataLeaderboard.Add(mu);
                }
                // Raised after the list is filled, so listeners read the new entries; the null
                // check covers having no subscribers.
                if (OnGetLeaderboard != null)
                {
                    OnGetLeaderboard();
                }
                break;
            case API.GET_LIST_TOP_PLAYER:
                foreach (JSONObject entry in json.GetField("data").list)
                {
                    ModelUser mu = new ModelUser();
                    mu.ParseData(entry);
                    // Not cleared first: entries merge by leaderboard_id, so a repeated id keeps
                    // the last one and ids missing from this reply stay.
                    GameState.DictDataTopPlayer[mu.leaderboard_id] = mu;
                }
                if (OnGetListTopPlayer != null)
                {
                    OnGetListTopPlayer();
                }
                break;
            default:
                Debug.Log(api + " answered: " + www.text);
                break;
        }
    }
}

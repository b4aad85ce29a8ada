// Stand-in for the game's backend server, which is not rebuilt here. It answers each "api" action
// of APIService from state kept in memory for the process: a game restarted in the same process
// finds what it posted before, as it would on a server. Replies are JSON: {"error":"..."} for an
// error, {"token":"..."} for LoginFB, {"data":[entries]} for the leaderboards, each entry with the
// strings user_rank, user_score, fb_id, leaderboard_id and user_name (Base64 of UTF-8).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Facebook.Unity;

public static class Backend
{
    static readonly Dictionary<string, string> sessions = new Dictionary<string, string>();
    static readonly Dictionary<string, string> names = new Dictionary<string, string>();
    // Best score per leaderboard id, then per fb_id, in the order the players first scored.
    static readonly Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
    static readonly Dictionary<string, string> synced = new Dictionary<string, string>();

    /// <summary>Each Tracking call received, as "type value".</summary>
    public static readonly List<string> Tracked = new List<string>();

    static Backend()
    {
        Reset();
    }

    /// <summary>Forgets everything posted.</summary>
    public static void Reset()
    {
        sessions.Clear();
        names.Clear();
        scores.Clear();
        synced.Clear();
        Tracked.Clear();
    }

    /// <summary>Keeps a player's best score on a leaderboard, as SetScore does for a logged-in one.</summary>
    public static void AddScore(string fb_id, string name, string leaderboard_id, long score)
    {
        names[fb_id] = name;
        if (!scores.TryGetValue(leaderboard_id, out Dictionary<string, long> board))
        {
            scores[leaderboard_id] = board = new Dictionary<string, long>();
        }
        if (!board.TryGetValue(fb_id, out long best) || score > best)
        {
            board[fb_id] = score;
        }
    }

    public static string Answer(string url, Dictionary<string, string> form, out string error)
    {
        error = null;
        string api = Field(form, "api");
        if (api == "Tracking")
        {
            Tracked.Add(Field(form, "type") + " " + Field(form, "value"));
            return Ok();
        }
        if (api == "LoginFB")
        {
            string id = FB.UserIdForToken(Field(form, "fb_token"));
            if (id == null)
            {
                return Error("unknown facebook token");
            }
            string token = "s-" + Guid.NewGuid().ToString("N");
            sessions[token] = id;
            names[id] = FB.TestUserName;
            JSONObject reply = new JSONObject();
            reply.AddField("token", token);
            return reply.ToString();
        }

        if (!sessions.TryGetValue(Field(form, "token"), out string user))
        {
            return Error("unknown token");
        }
        string leaderboard_id = Field(form, "leaderboard_id");
        switch (api)
        {
            case "Logout":
                sessions.Remove(Field(form, "token"));
                return Ok();
            case "SetScore":
                if (!long.TryParse(Field(form, "score"), out long score) || leaderboard_id == string.Empty)
                {
                    return Error("bad score");
                }
                AddScore(user, names[user], leaderboard_id, score);
                return Data(Ranked(leaderboard_id).Where(e => e.GetField("fb_id").str == user));
            case "GetLeaderboard":
                if (!int.TryParse(Field(form, "limit"), out int limit) || limit < 0)
                {
                    return Error("bad limit");
                }
                return Data(Ranked(leaderboard_id).Take(limit));
            case "GetTopPlayer":
                return Data(Ranked(leaderboard_id).Take(1));
            case "GetListTopPlayer":
                JSONObject ids;
                try
                {
                    ids = new JSONObject(leaderboard_id);
                }
                catch (System.Text.Json.JsonException)
                {
                    return Error("bad leaderboard_id");
                }
                return Data(ids.list.SelectMany(id => Ranked(id.str).Take(1)));
            case "GetListFriend":
                return Data(names.Keys.Where(id => id != user).Select(id => Entry(id, string.Empty, string.Empty, string.Empty)));
            case "SyncData":
                synced[user] = Field(form, "data");
                JSONObject reply = new JSONObject();
                reply.AddField("data", synced[user]);
                return reply.ToString();
            default:
                return Error("unknown api " + api);
        }
    }

    /// <summary>A leaderboard's best scores, highest first, ranked from 1; ties keep the first to score.</summary>
    static IEnumerable<JSONObject> Ranked(string leaderboard_id)
    {
        if (leaderboard_id == null || !scores.TryGetValue(leaderboard_id, out Dictionary<string, long> board))
        {
            return Enumerable.Empty<JSONObject>();
        }
        return board.OrderByDescending(p => p.Value)
            .Select((p, i) => Entry(p.Key, leaderboard_id, (i + 1).ToString(), p.Value.ToString()));
    }

    static JSONObject Entry(string fb_id, string leaderboard_id, string rank, string score)
    {
        JSONObject entry = new JSONObject();
        entry.AddField("user_rank", rank);
        entry.AddField("user_score", score);
        entry.AddField("fb_id", fb_id);
        entry.AddField("leaderboard_id", leaderboard_id);
        entry.AddField("user_name", Convert.ToBase64String(Encoding.UTF8.GetBytes(names[fb_id])));
        return entry;
    }

    static string Data(IEnumerable<JSONObject> entries)
    {
        JSONObject list = new JSONObject { type = JSONObject.Type.ARRAY };
        foreach (JSONObject e in entries)
        {
            list.Add(e);
        }
        JSONObject reply = new JSONObject();
        reply.AddField("data", list);
        return reply.ToString();
    }

    static string Field(Dictionary<string, string> form, string name)
    {
        return form.TryGetValue(name, out string value) && value != null ? value : string.Empty;
    }

    static string Ok()
    {
        JSONObject reply = new JSONObject();
        reply.AddField("result", "ok");
        return reply.ToString();
    }

    static string Error(string message)
    {
        JSONObject reply = new JSONObject();
        reply.AddField("error", message);
        return reply.ToString();
    }
}

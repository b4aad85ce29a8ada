/*
 * Holds one leaderboard entry for a user as plain strings and fills it from a JSON object. Each
 * field keeps its earlier value, empty on construction, when its key is absent, and the user name
 * arrives Base64-encoded.
 */
using System;
using UnityEngine;
using System.Xml.Serialization;
using System.Text;

public class ModelUser
{
    public string fb_id;
    public string user_name;
    public string user_rank;
    public string user_score;
    public string leaderboard_id;
    public UI2DSprite sprite;

    public ModelUser()
    {
        fb_id = string.Empty;
        user_name = string.Empty;
        user_rank = string.Empty;
        user_score = string.Empty;
        leaderboard_id=string.Empty;
        sprite=null;
    }

    public void ParseData(JSONObject json)
    {
        // Only keys that are present are read, so ParseData can be called on partial JSON without
        // clearing fields already set.
        if (json.HasField("fb_id"))
        {
            fb_id = json.GetField("fb_id").str;
        }
        if (json.HasField("user_name"))
        {
            user_name = Base64Decode(json.GetField("user_name").str);
        }
        if (json.HasField("user_rank"))
        {
            user_rank = json.GetField("user_rank").str;
        }
        if (json.HasField("user_score"))
        {
            user_score = json.GetField("user_score").str;
        }
        if (json.HasField("leaderboard_id"))
        {
            leaderboard_id=json.GetField("leaderboard_id").str;
        }
    }
    public static string Base64Decode(string base64EncodedData)
    {
        // Backslashes are stripped before decoding; the remaining text must be valid Base64 or
        // FromBase64String throws a FormatException out of ParseData.
        var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData.Replace("\\",string.Empty));
        return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
    }
}

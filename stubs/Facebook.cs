// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in service that can't be had here. A
// login always succeeds for one test user and grants the permissions asked; the login is kept in
// PlayerPrefs, as the SDK keeps its token on the device, so a later run starts logged in. A graph
// call, an app event or an invite is printed and answered as done. Answers come on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        string RawResult { get; }
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public interface IAppInviteResult : IResult
    {
    }

    class Result : ILoginResult, IGraphResult, IAppInviteResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public string RawResult { get; set; }
        public AccessToken AccessToken { get; set; }
        public Texture2D Texture { get; set; }
    }

    public class AccessToken
    {
        public string TokenString { get; private set; }
        public string UserId { get; private set; }
        public IEnumerable<string> Permissions { get; private set; }

        public AccessToken(string tokenString, string userId, IEnumerable<string> permissions)
        {
            TokenString = tokenString;
            UserId = userId;
            Permissions = permissions;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }
    }

    public static class FB
    {
        public const string TestUserId = "100000000000001";
        public const string TestUserName = "Test User";
        const string SavedToken = "FB.AccessToken";
        const string SavedPermissions = "FB.Permissions";

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        /// <summary>The user a token belongs to, as the Graph API would tell a server; null for an unknown token.</summary>
        public static string UserIdForToken(string token)
        {
            return !string.IsNullOrEmpty(token) && token == PlayerPrefs.GetString(SavedToken, null) ? TestUserId : null;
        }

        /// <summary>A new run of the game starts with the SDK not initialized and no login loaded.</summary>
        internal static void Reset()
        {
            IsInitialized = false;
            AccessToken.CurrentAccessToken = null;
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            IsInitialized = true;
            string token = PlayerPrefs.GetString(SavedToken, string.Empty);
            AccessToken.CurrentAccessToken = token == string.Empty ? null
                : new AccessToken(token, TestUserId, PlayerPrefs.GetString(SavedPermissions, string.Empty).Split(','));
            Debug.Log("facebook: init");
            EngineHost.Post(() => onInitComplete());
        }

        public static void ActivateApp()
        {
            Debug.Log("facebook: app activated");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            LogIn(permissions, callback);
        }

        /// <summary>
        /// A login here always succeeds at once with every permission asked and shows no dialog,
        /// unlike the Facebook SDK, whose login dialog the user can cancel or decline.
        /// </summary>
        static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            HashSet<string> granted = new HashSet<string>(permissions);
            if (AccessToken.CurrentAccessToken != null) granted.UnionWith(AccessToken.CurrentAccessToken.Permissions);
            granted.Remove(string.Empty);
            string token = "fb-" + Guid.NewGuid().ToString("N");
            PlayerPrefs.SetString(SavedToken, token);
            PlayerPrefs.SetString(SavedPermissions, string.Join(",", granted));
            AccessToken.CurrentAccessToken = new AccessToken(token, TestUserId, granted);
            Debug.Log("facebook: logged in as " + TestUserName + " with " + string.Join(", ", granted));
            Result result = new Result { AccessToken = AccessToken.CurrentAccessToken, RawResult = "{\"access_token\":\"" + token + "\"}" };
            EngineHost.Post(() => callback(result));
        }

        public static void LogOut()
        {
            AccessToken.CurrentAccessToken = null;
            PlayerPrefs.DeleteKey(SavedToken);
            PlayerPrefs.DeleteKey(SavedPermissions);
            Debug.Log("facebook: logged out");
        }

        /// <summary>
        /// No Graph request is sent in this stub: every call answers without error with a made-up
        /// id, and a picture query with a blank 50 by 50 texture, unlike the Facebook SDK, which
        /// returns Facebook's reply.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
        {
            string message = formData != null && formData.fields.TryGetValue("message", out string m) ? m : string.Empty;
            Debug.Log("facebook: " + method + " " + query + (message == string.Empty ? string.Empty : " message: " + message.Replace("\n", " | ")));
            // A picture query answers a blank picture: the renderer is not rebuilt.
            Result result = new Result { RawResult = "{\"id\":\"" + Guid.NewGuid().ToString("N") + "\"}" };
            if (query.Contains("/picture")) result.Texture = new Texture2D(50, 50);
            EngineHost.Post(() => callback(result));
        }

        /// <summary>
        /// The event is only printed here, and valueToSum and parameters are ignored, while the
        /// Facebook SDK sends them to Facebook.
        /// </summary>
        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            Debug.Log("facebook: app event " + logEvent);
        }

        public static class Mobile
        {
            /// <summary>
            /// No invite dialog is shown in this stub, and the callback is told the invite
            /// completed.
            /// </summary>
            public static void AppInvite(Uri appLinkUrl, Uri previewImageUrl = null, FacebookDelegate<IAppInviteResult> callback = null)
            {
                Debug.Log("facebook: app invite " + appLinkUrl + " with " + previewImageUrl);
                Result result = new Result { RawResult = "{\"didComplete\":true}" };
                if (callback != null) EngineHost.Post(() => callback(result));
            }
        }
    }
}

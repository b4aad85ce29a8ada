/*
 * Wraps the Facebook SDK for startup, login, logout, screenshot sharing, invites and opening the
 * game's page. When init or login succeeds, the Facebook access token goes to APIService.LoginFB,
 * so the backend session follows the Facebook one. A share runs OnShareScreenShot, which checks
 * for publish permission, then TakeScreenshot, which posts the frame, then APICallback; the
 * isSharing flag links these steps and blocks overlapping shares.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Facebook.Unity;
using SA.CrossPromotion;
using UnityEngine;
using UnityEngine.Analytics;

public class FacebookHandler : MonoBehaviour
{

	public static FacebookHandler Instance;

	public bool isTest;

	[Header ("URL")]
	public string URL_iOs = string.Empty;
	public string URL_Android = string.Empty;

	[Header ("Page")]
	public string facebookApp = "fb://profile/";
	public string facebookAddress = "https://www.facebook.com/";

	public string fb_token = string.Empty;
	public string fb_id = string.Empty;

	[Header ("HashTag")]
	public string[] Hashtag;
	private string shareMessage;

	private void Awake ()
	{
		// Only the first handler becomes Instance and restores the fb_id saved by AuthCallback on
		// an earlier run; the SDK init below still runs for every instance.
		if (Instance == null) {
			Instance = this;
			fb_id = PlayerPrefs.GetString ("fb_id", string.Empty);
		}

		if (!FB.IsInitialized) {	
			// Initialize the Facebook SDK
			FB.Init (InitCallback, OnHideUnity); 
		} else {  
			// Already initialized, signal an app activation App Event
			FB.ActivateApp (); 
		}
	}

	// Use this for initialization
	void Start ()
	{
		
	}

	private bool isSharing = false;

	private void InitShareMessage ()
	{
		if (isTest) {
			return;
		}
		
		// Reset so that a repeated share does not append to the previous text; += on a null string
		// treats it as empty. With every URL empty and no hashtags, the message stays null.
		shareMessage = null;

		if (URL_iOs != string.Empty) {
			shareMessage += "* Play iOs : " + URL_iOs + "\n";
		}

		if (URL_Android != string.Empty) {
			shareMessage += "* Play Android : " + URL_Android + "\n";
		}

		if (facebookAddress != string.Empty) {
			shareMessage += "* Our Page : " + facebookAddress + "\n";
		}

		if (Hashtag.Length > 0) {
			for (int i = 0; i < Hashtag.Length; i++) {
				shareMessage += "#" + Hashtag [i] + " ";
			}
		}
	}

	private void InitCallback ()
	{
		if (FB.IsInitialized) {
			// Signal an app activation App Event
			FB.ActivateApp ();
			// Continue with Facebook SDK
			if (FB.IsLoggedIn) {
				// A session left over from an earlier launch is sent to the backend directly;
				// fb_token itself is only filled in by AuthCallback.
				APIService.LoginFB (AccessToken.CurrentAccessToken.TokenString);
			}
		} else
			Debug.Log ("Failed to Initialize the Facebook SDK");
	}

	private void OnHideUnity (bool isGameShown)
	{
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Resume the game - we're getting focus again
			Time.timeScale = 1;
		}
	}

	public void FacebookLoginWithRead ()
	{
		List<string> permissions = new List<string> ();
		permissions.Add ("public_profile");
		permissions.Add ("email");
		permissions.Add ("user_friends");
		FB.LogInWithReadPermissions (permissions, AuthCallback);
	}

	public void FacebookLoginWithPublish ()
	{
		List<string> permissions = new List<string> ();
		permissions.Add ("publish_actions");
		FB.LogInWithPublishPermissions (permissions, AuthCallback);
	}

	public void FacebookLogout ()
	{
		FB.LogOut ();
		// The backend logout sends APIManager.token, not fb_token.
		APIService.Logout (APIManager.token);
	}

	private void AuthCallback (ILoginResult result)
	{
		if (FB.IsLoggedIn) {
			// AccessToken class will have session details
			var aToken = AccessToken.CurrentAccessToken;
			fb_token = aToken.TokenString;
			fb_id = aToken.UserId;

			// Saved so that Awake can restore fb_id on the next launch before any login.
			PlayerPrefs.SetString ("fb_id", fb_id);
			PlayerPrefs.Save ();

			APIService.LoginFB (fb_token);
		} else {
			Debug.Log ("User cancelled login");
		}
	}

	public void OnShareScreenShot ()
	{
		if (isSharing) {
			return;
		}
		isSharing = true;

		Debug.Log ("FB.IsLoggedIn " + FB.IsLoggedIn);
		if (!FB.IsLoggedIn) {
			// The flag is cleared before asking for login because no share has started yet;
			// AuthCallback only logs in to the backend, so the player has to start the share again
			// afterwards.
			isSharing = false;
			FacebookLoginWithPublish ();
			return;
		} else {
			if (FB.IsLoggedIn) {
				var aToken = AccessToken.CurrentAccessToken;
				bool isPublic = false;
				foreach (string perm in aToken.Permissions) {
					if (perm.Equals ("publish_actions")) {
						isPublic = true;
					}
				}
				Debug.Log ("IsPublic " + isPublic);
				if (!isPublic) {
					isSharing = false;
					FacebookLoginWithPublish ();
					return;
				}
			}
		}

		InitShareMessage ();

		StartCoroutine (TakeScreenshot ());
	}

	private IEnumerator TakeScreenshot ()
	{
		Debug.Log ("TakeScreenshot");
		// ReadPixels must run after rendering has finished, or it can capture an incomplete frame.
		yield return new WaitForEndOfFrame ();
		
		int width = Screen.width;
		int height = Screen.height;
		Texture2D tex = new Texture2D (width, height, TextureFormat.RGB24, false);
		// Read screen contents into the texture
		tex.ReadPixels (new Rect (0, 0, width, height), 0, 0);
		tex.Apply ();
		byte[] screenshot = tex.EncodeToJPG ();
		// Only the JPG bytes are used after this point, so the texture is destroyed at once.
		Destroy (tex);
		
		var wwwForm = new WWWForm ();
		wwwForm.AddBinaryData ("image", screenshot, "Screenshot.jpg");
		if (!isTest) {
			wwwForm.AddField ("message", shareMessage);
		}

		FB.API ("me/photos", HttpMethod.POST, APICallback, wwwForm);
	}

	private void APICallback (IResult result)
	{
		// Cleared first, so that a failed or cancelled post still allows another share.
		isSharing = false;

		if (result.Cancelled || !String.IsNullOrEmpty (result.Error)) {
			Debug.Log ("ShareFacebookFail");
			FB.LogAppEvent ("ShareFacebookFail");
		} else {
			Debug.Log ("ShareFacebookSuccess");
			FB.LogAppEvent ("ShareFacebookSuccess");
		}
	}

	public void OnInviteFriend ()
	{
		FB.Mobile.AppInvite (
			new Uri ("https://fb.me/APP_LINK_ID"),
			new Uri ("http://i.imgur.com/zkYlB.jpg"),
			AppInviteCallback
		);
	}

	private void AppInviteCallback (IAppInviteResult result)
	{
		// Handle post
		Debug.Log (result.RawResult);
	}
		
	public void OnOpenPage ()
	{
		FB.LogAppEvent ("OnOpenPage");
		StartCoroutine (OpenPage ());
	}

	private IEnumerator OpenPage ()
	{
		float openTime = Time.realtimeSinceStartup;
		Application.OpenURL (facebookApp);
		// Checked half a second later: if the app link opened, the game was paused meanwhile and
		// more real time has passed; otherwise it falls back to the web page.
		yield return new WaitForSeconds (0.5f);
		// For example, if the app stays in front for 5 s, then 5 > 1 and there is no fallback; if
		// the app link fails, only about 0.5 s passes and the web address opens.
		if (Time.realtimeSinceStartup - openTime <= 1f) {
			Application.OpenURL (facebookAddress);
		}
	}
}

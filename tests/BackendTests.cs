/*
 * Tests drive the Facebook login, share, invite, page and leaderboard flows by clicks and direct
 * service calls, then check the game's state, the backend's records and the console text captured
 * in Log. The base constructor runs first, so the scores seeded here are added after the backend
 * reset and the game start and survive into each test. A request's reply only arrives on the frame
 * after it is sent, so each request is followed by a short Wait before its effect is checked.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Facebook.Unity;
using UnityEngine;
using Xunit;

public class BackendTests : GameTest
{
    /// <summary>Other players who scored on the server before this run.</summary>
    public BackendTests()
    {
        // Level A_L_1 gets three players ranked by score, 12000 over 9000 over 4000; the single
        // A_L_2 score gives level 2 a top player as well, while A_L_3 has none.
        Backend.AddScore("100000000000002", "Anna", "A_L_1", 12000);
        Backend.AddScore("100000000000003", "Bảo", "A_L_1", 9000);
        Backend.AddScore("100000000000004", "Chen", "A_L_1", 4000);
        Backend.AddScore("100000000000002", "Anna", "A_L_2", 8000);
    }

    static void LogIn()
    {
        Click("btn_LoginRead");
        // A tenth of a second spans several frames, so the login reply has landed before the next
        // step.
        Wait(0.1f);
    }

    /// <summary>Arcade, then world 1: its level map.</summary>
    static void OpenLevelMap()
    {
        Click("btn_Arcade");
        Wait(1.5f);
        Click("0");
        Wait(1.5f);
    }

    static void OpenLevelInfo()
    {
        LogIn();
        OpenLevelMap();
        Click("0");
        Wait(0.1f);
    }

    static UserHandler[] Rows()
    {
        // Only the rows under the top slot; rank 1 goes to TopPlayer instead, which is why three
        // seeded scores give two rows.
        return LevelHandler.Instance.GridLevelInfo_Root.GetComponentsInChildren<UserHandler>();
    }

    [Fact]
    public void LoginWithReadThenPublishGetsBackendToken()
    {
        // The read login and then the publish login each get their own backend token, so the log
        // shows two backend logins and the token changes.
        LogIn();
        Assert.True(APIManager.isLogin);
        string read = APIManager.token;
        Click("btn_LoginPublish");
        Wait(0.1f);
        Assert.Contains("publish_actions", AccessToken.CurrentAccessToken.Permissions);
        Assert.NotEqual(read, APIManager.token);
        Assert.Equal(2, Regex.Matches(Log.ToString(), "logged in to the backend").Count);
    }

    [Fact]
    public void KeptLoginIsSentAgainAtInit()
    {
        LogIn();
        // PlayerPrefs survive the restart, so the kept login is sent again at the new start: one
        // LoginFB request per start, two in all.
        Restart();
        Assert.True(APIManager.isLogin);
        Assert.Equal(2, Regex.Matches(Log.ToString(), "request: LoginFB").Count);
    }

    [Fact]
    public void LogoutEndsBothLogins()
    {
        LogIn();
        string token = APIManager.token;
        Click("btn_Logout");
        Wait(0.1f);
        Assert.False(FB.IsLoggedIn);
        Assert.False(APIManager.isLogin);
        // The token from before the logout is refused by the backend, showing the logout ended the
        // backend session as well as the Facebook one.
        APIService.GetLeaderboard(token, "A_L_1", "10");
        Wait(0.1f);
        Assert.Contains("GET_LEADERBOARD error: unknown token", Log.ToString());
    }

    [Fact]
    public void ShareAsksPublishFirstThenPostsMessage()
    {
        LogIn();
        // The first tap only asks for the publish permission and posts nothing; the post only
        // happens on the second tap.
        Click("btn_Share");
        Wait(0.1f);
        Assert.DoesNotContain("me/photos", Log.ToString());
        Click("btn_Share");
        Wait(0.1f);
        Assert.Contains("POST me/photos message: * Play Android : https://play.google.com/store/apps/details?id=com.example.gemgalaxy"
            + " | * Our Page : https://www.facebook.com/ | #match3 #jewels", Log.ToString());
        Assert.Contains("ShareFacebookSuccess", Log.ToString());
    }

    [Fact]
    public void InviteSendsAppLink()
    {
        Click("btn_Invite");
        Wait(0.1f);
        Assert.Contains("app invite https://fb.me/APP_LINK_ID", Log.ToString());
        Assert.Contains("\"didComplete\":true", Log.ToString());
    }

    [Fact]
    public void PageOpensAppLinkThenWebPage()
    {
        // The app link opens at once, the web page only after about half a second, so it is absent
        // before the Wait and present after it.
        Click("btn_Page");
        Assert.Contains("open url: fb://profile/", Log.ToString());
        Assert.DoesNotContain("open url: https://www.facebook.com/", Log.ToString());
        Wait(0.6f);
        Assert.Contains("open url: https://www.facebook.com/", Log.ToString());
    }

    [Fact]
    public void LevelMapShowsTopPlayerOnItsButtons()
    {
        LogIn();
        OpenLevelMap();
        ButtonLevelHandler[] buttons = LevelHandler.Instance.GridRoot.GetComponentsInChildren<ButtonLevelHandler>();
        // Button 1 is level 2, whose only score is the A_L_2 one; button 2 is level 3 with no
        // score, so its name stays empty.
        Assert.Equal("Anna", buttons[1].lbl_PlayerName.text);
        Assert.Equal("picture", buttons[1].spr_PlayerAvatar.sprite2D.name);
        Assert.Equal(string.Empty, buttons[2].lbl_PlayerName.text);
    }

    [Fact]
    public void LevelInfoShowsTopSlotAndRows()
    {
        OpenLevelInfo();
        UserHandler top = LevelHandler.Instance.TopPlayer;
        // The best score fills the top slot with a yellow name; the other two fill the rows in
        // rank order, their scores coloured cyan then green.
        Assert.Equal(("Rank:1", "Owner:Anna", "Score:12000"), (top.lbl_Rank.text, top.lbl_Name.text, top.lbl_Score.text));
        Assert.Equal(Color.yellow, top.lbl_Name.color);
        UserHandler[] rows = Rows();
        Assert.Equal(new[] { "2 Bảo 9000", "3 Chen 4000" }, rows.Select(r => r.lbl_Rank.text + " " + r.lbl_Name.text + " " + r.lbl_Score.text));
        Assert.Equal(new[] { Color.cyan, Color.green }, rows.Select(r => r.lbl_Score.color));
    }

    [Fact]
    public void ClosingLevelInfoClearsRows()
    {
        OpenLevelInfo();
        // No Wait follows: the rows are removed as the panel closes.
        Click("btn_Close");
        Assert.Empty(Rows());
    }

    [Fact]
    public void OldLevelButtonAsksItsLeaderboard()
    {
        LogIn();
        OpenLevelMap();
        Click("BG");
        Wait(0.1f);
        Assert.Equal("Owner:Anna", LevelHandler.Instance.TopPlayer.lbl_Name.text);
        Assert.Equal(2, Rows().Length);
    }

    [Fact]
    public void LockedLevelIsIgnoredUnlessTesting()
    {
        LogIn();
        OpenLevelMap();
        // Button "5" is level 6, still locked on fresh PlayerPrefs, so no leaderboard is asked
        // until isTest lets the click through.
        Click("5");
        Assert.DoesNotContain("request: GetLeaderboard", Log.ToString());
        GameState.Instance.isTest = true;
        Click("5");
        Assert.Contains("request: GetLeaderboard", Log.ToString());
        Assert.Equal(6, GameState.current_Level);
    }

    [Fact]
    public void EveryTrackingCallReachesBackend()
    {
        // Without a login the two tracked events are the app opening, with its trailing space, and
        // world 1; one Tracking request per event.
        OpenLevelMap();
        Assert.Equal(new[] { "OPEN_APP ", "WORLD 1" }, Backend.Tracked);
        Assert.Equal(Regex.Matches(Log.ToString(), "request: Tracking").Count, Backend.Tracked.Count);
    }

    [Fact]
    public void LeaderboardReplyIsParsedIntoModels()
    {
        LogIn();
        APIService.GetLeaderboard(APIManager.token, "A_L_1", "10");
        Wait(0.1f);
        // Entry 1 is the second rank, the 9000 score, with every field kept as a string.
        ModelUser mu = GameState.ListDataLeaderboard[1];
        Assert.Equal(("2", "9000", "100000000000003", "A_L_1", "Bảo"), (mu.user_rank, mu.user_score, mu.fb_id, mu.leaderboard_id, mu.user_name));
    }

    [Fact]
    public void ErrorReplyChangesNothing()
    {
        // The list is emptied first so that an empty list afterwards proves the failed replies
        // added nothing.
        GameState.ListDataLeaderboard.Clear();
        APIService.LoginFB("fb-unknown");
        APIService.GetLeaderboard(string.Empty, "A_L_1", "10");
        Wait(0.1f);
        Assert.Contains("LOGIN_FB error: unknown facebook token", Log.ToString());
        Assert.False(APIManager.isLogin);
        Assert.Empty(GameState.ListDataLeaderboard);
    }
}

/*
 * Shows one leaderboard row, with rank, name, score and avatar, for the user in mu. While enabled
 * it listens to three static leaderboard events. Each event fills the labels from mu, colours the
 * row by rank and loads the avatar through the base class. ResetData puts question-mark
 * placeholders and the default avatar back.
 */
using UnityEngine;

public class UserHandler : AvatarHandler
{

    /// <summary>
    /// Data for the row. Events that arrive while it is null leave the labels unchanged.
    /// </summary>
    public ModelUser mu;

    public UILabel lbl_Name;
    /// <summary>
    /// Each flag adds a text prefix to its label, both in the placeholders and in the filled
    /// values.
    /// </summary>
    public bool is_PreText_Name = false;

    public UILabel lbl_Score;
    public bool is_PreText_Score = false;

    public UILabel lbl_Rank;
    public bool is_PreText_Rank = false;

    public UI2DSprite spr_PlayerAvatar;

    void OnEnable()
    {
        // The static events keep a reference to this row, so every subscription here is removed in
        // OnDisable.
        PlayerProfileHandler.OnUpdateLeaderboard += OnUpdateLeaderboardCallback;
        LevelClassicHandler.OnUpdateLeaderboard += OnUpdateLeaderboardCallback;
        LevelHandler.OnUpdateLeaderboard += OnUpdateLeaderboardCallback;
    }

    void OnDisable()
    {
        PlayerProfileHandler.OnUpdateLeaderboard -= OnUpdateLeaderboardCallback;
        LevelClassicHandler.OnUpdateLeaderboard -= OnUpdateLeaderboardCallback;
        LevelHandler.OnUpdateLeaderboard -= OnUpdateLeaderboardCallback;
    }

    public void ResetData()
    {
        if (is_PreText_Rank)
        {
            lbl_Rank.text = "Rank: ?";
        }
        else
        {
            lbl_Rank.text = "?";
        }

        if (is_PreText_Name)
        {
            lbl_Name.text = "Owner: ?";
        }
        else
        {
            lbl_Name.text = "?";
        }

        if (is_PreText_Score)
        {
            lbl_Score.text = "Score: ?";
        }
        else
        {
            lbl_Score.text = "?";
        }

        // Placeholders are written before any data arrives; the next leaderboard event replaces
        // them.
        spr_PlayerAvatar.sprite2D = GameState.Instance.AvatarDefault;
    }

    private void OnUpdateLeaderboardCallback()
    {
        // Only the object's name is logged, which shows which row has no data.
        if (mu == null)
        {
            Debug.Log(gameObject.name);
            return;
        }
        // Ranks are compared as strings, and only "1" to "3" get a colour; other ranks get the
        // plain white back, so a reused row loses a top-three tint.
        switch (mu.user_rank)
        {
            case "1":
                lbl_Rank.color = Color.yellow;
                lbl_Name.color = Color.yellow;
                lbl_Score.color = Color.yellow;
                break;
            case "2":
                lbl_Rank.color = Color.cyan;
                lbl_Name.color = Color.cyan;
                lbl_Score.color = Color.cyan;
                break;
            case "3":
                lbl_Rank.color = Color.green;
                lbl_Name.color = Color.green;
                lbl_Score.color = Color.green;
                break;
            default:
                lbl_Rank.color = Color.white;
                lbl_Name.color = Color.white;
                lbl_Score.color = Color.white;
                break;
        }

        if (is_PreText_Rank)
        {
            lbl_Rank.text = "Rank:" + mu.user_rank;
        }
        else
        {
            lbl_Rank.text = mu.user_rank;
        }

        if (is_PreText_Name)
        {
            lbl_Name.text = "Owner:" + mu.user_name;
        }
        else
        {
            lbl_Name.text = mu.user_name;
        }

        if (is_PreText_Score)
        {
            lbl_Score.text = "Score:" + mu.user_score;
        }
        else
        {
            lbl_Score.text = mu.user_score;
        }

        // ModelAvatar is declared without new, so it is a struct, and every field must be assigned
        // before use. Any field added to it has to be set here.
        AvatarHandler.ModelAvatar ma;
        ma.fb_id = mu.fb_id;
        ma.sprite = spr_PlayerAvatar;
        ShowAvatar(ma);
    }
}

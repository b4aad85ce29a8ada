/*
 * Shows one level's name, stars and lock state from map_player, opens the level on click, and
 * fills in the top player for its leaderboard. A click stores the level as current, requests its
 * leaderboard and shows level info. The reply comes back through the APIManager event, subscribed
 * only while enabled, which reads leaderboard_id from the shared top-player dictionary and queues
 * an avatar download.
 */
using UnityEngine;

public class ButtonLevelHandler : AvatarHandler
{
    #region member
    public int level_id = 0;
    [Header("LEVEL_INFO")]
    public UILabel lbl_LevelName = null;
    public UISprite[] Stars = null;
    public UISprite BG = null;
    public UIButton button = null;
    public GameObject Lock = null;

    [Header("TOP_PLAYER")]
    public ModelUser player = null;
    public UI2DSprite spr_PlayerAvatar = null;
    public UILabel lbl_PlayerName = null;

    public Player map_player = new Player();
    public string leaderboard_id = string.Empty;
    #endregion

    #region LIFE_CYCLE

    private void OnEnable()
    {
        APIManager.OnGetListTopPlayer += OnGetListTopPlayerCallback;
    }

    private void OnDisable()
    {
        APIManager.OnGetListTopPlayer -= OnGetListTopPlayerCallback;
    }

    #endregion

    public void Initialize()
    {
        lbl_LevelName.text = map_player.Name.ToString();

       
        // A locked level keeps its scene setup unless test mode is on, which unlocks it but sets
        // no stars.
        if (!map_player.Locked)
        {
            button.enabled = true;
            SetStar(map_player.Stars);
            lbl_LevelName.gameObject.SetActive(true);
            Lock.SetActive(false);
        }
        else if (GameState.Instance.isTest)
        {
            lbl_LevelName.gameObject.SetActive(true);
            Lock.SetActive(false);
            button.enabled = true;
        }
    }

    private void SetStar(int num)
    {
        // Only the first num sprites are switched on, and a num above Stars.Length throws.
        for (int i = 0; i < num; i++)
        {
            Stars[i].spriteName = "star_on";
        }
    }

    #region CALLBACK_LISTENER
    private void OnGetListTopPlayerCallback()
    {
        if (GameState.DictDataTopPlayer.ContainsKey(leaderboard_id))
        {
            player = GameState.DictDataTopPlayer[leaderboard_id];
            lbl_PlayerName.text = player.user_name;

            ModelAvatar model;
            model.fb_id = player.fb_id;
            model.sprite = spr_PlayerAvatar;
            DownloadAvatar.Enqueue(model);
        }
    }
    #endregion

    private void OnClick()
    {
        Sound.Instance.click();
        // Same gate as Initialize, so locked levels ignore clicks outside test mode.
        if (map_player.Locked && !GameState.Instance.isTest)
        {
            return;
        }
        GameState.currentPlayer = map_player;
        GameState.current_Level = level_id;
        APIService.GetLeaderboard(APIManager.token, leaderboard_id, "10");

        LevelHandler.Instance.ShowLevelInfo();
    }
}

/*
 * Builds the level-select screen for the world in the static world field. On Awake it spawns one
 * button per level into pages of eight, restores the saved scroll offset, and requests the top
 * players for those levels. The reply arrives through APIManager.OnGetLeaderboard; UpdateLevelInfo
 * handles it by filling the level-info panel and then raising OnUpdateLeaderboard. Leaving fades
 * the anchor out over half a second before the scene load, and isBack keeps Escape from starting a
 * second exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelHandler : AvatarHandler
{
    public static LevelHandler Instance;

    public GameObject Anchor;
    public UIPanel panel;

    /// <summary>
    /// Set by every exit path so that pressing Escape afterwards cannot start another scene load.
    /// </summary>
    private bool isBack = false;

    public UIScrollView ScrollView_Root;
    public UIGrid GridRoot;
    public GameObject Prb_Grid;

    private List<UIGrid> ListGrid;
    /// <summary>
    /// Chooses the level range and the saved scroll key in Awake; a value matching no Enum_World
    /// case builds no levels.
    /// </summary>
    public static int world = 0;

    public GameObject Prb_Level;
    public UICenterOnChild center;
    private Dictionary<string, ButtonLevelHandler> DictButtonLevelHandler;

    [Header("LEVEL_INFO")]
    public GameObject UI_Level_Info;
    public UserHandler TopPlayer;
    public GameObject Prb_User;
    public UIGrid GridLevelInfo_Root;
    public UIPanel Panel_LevelInfo;

    public delegate void LevelHandlerEvent();
    public static event LevelHandlerEvent OnUpdateLeaderboard;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Levels are built before the saved position is applied, so the center-on-child component
        // has children to recenter on.
        WorldMapDataLoader();
        SetPanelPositionOnStart();
    }


    //  Start is called before the first frame update
    void Start()
    {
        GameState.scene = ObjectTag.LEVEL;
        StartCoroutine(OnLoading());
    }
    void OnEnable()
    {
        APIManager.OnGetLeaderboard += UpdateLevelInfo;
    }
    void OnDisable()
    {
        APIManager.OnGetLeaderboard -= UpdateLevelInfo;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isBack)
            {
                isBack = true;
                StartCoroutine(OnLoadingWorld());
            }
        }
    }
    public void FadeOut()
    {
        TweenAlpha.Begin(Anchor, .5f, 0f, 0f);
        TweenAlpha.Begin(UI_Level_Info, .2f, 0f);
    }
    #region ONLOADING SCENE
    IEnumerator OnLoading()
    {
        yield return new WaitForEndOfFrame();
        TweenAlpha.Begin(Anchor, .5f, 1f, 0f);
    }
    IEnumerator OnLoadingWorld()
    {
        TweenAlpha.Begin(Anchor, .5f, 0, 0f);
        yield return new WaitForSeconds(.5f);
        SceneManager.LoadSceneAsync(ObjectTag.WORLD);
    }
    #endregion

    #region LEVEL_SCROLLVIEW

    private void WorldMapDataLoader()
    {
        // Each world covers a slice of zero-based level indices; WORLD_3, for example, builds
        // indices 60 to 104, shown as levels 61 to 105.
        switch (world)
        {
            case (int)Enum_World.WORLD_1:
                InitMap(0, 30, 30);
                break;
            case (int)Enum_World.WORLD_2:
                InitMap(30, 60, 30);
                break;
            case (int)Enum_World.WORLD_3:
                InitMap(60, 105, 45);
                break;
            case (int)Enum_World.WORLD_4:
                InitMap(105, 150, 45);
                break;
            case (int)Enum_World.WORLD_5:
                InitMap(150, 210, 60);
                break;
            case (int)Enum_World.WORLD_6:
                InitMap(210, 297, 87);
                break;
        }
    }

    private void InitMap(int min, int max, int count)
    {
        DictButtonLevelHandler = new Dictionary<string, ButtonLevelHandler>();
        ListGrid = new List<UIGrid>();
        int cnt = 0;
        UIGrid actual_grid = new UIGrid();

        JSONObject array_leaderboard_id = new JSONObject();

        // Each time cnt reaches a multiple of eight, a new grid is spawned and the following
        // buttons go into it, so a 30-level world gets pages of 8, 8, 8 and 6.
        for (int i = min; i < max; i++)
        {
            if (cnt % 8 == 0)
            {
                GameObject grid_instance = Instantiate(Prb_Grid, GridRoot.transform);
                UIGrid obj = grid_instance.GetComponent<UIGrid>();
                ListGrid.Add(obj);
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                actual_grid = obj;
            }
            GameObject level_instance = Instantiate(Prb_Level, actual_grid.transform);
            level_instance.transform.localScale = Vector3.one;
            level_instance.transform.localPosition = Vector3.zero;

            level_instance.name = i.ToString();

            ButtonLevelHandler btn = level_instance.GetComponent<ButtonLevelHandler>();
            // Button ids are one-based while the loop index and GameState.DataPlayer are
            // zero-based, so index 0 becomes level 1 and leaderboard id A_L_1.
            btn.level_id = i + 1;
            btn.leaderboard_id = "A_L_" + (i + 1).ToString();
            btn.map_player = GameState.DataPlayer[i];
            btn.Initialize();

            // Ids are gathered into one JSON array so that a single request covers the whole
            // world.
            array_leaderboard_id.Add("A_L_" + GameState.DataPlayer[i].Level.ToString());
            // Dictionary.Add throws on a repeated key; the keys here differ because each comes
            // from a distinct loop index.
            DictButtonLevelHandler.Add(btn.leaderboard_id, btn);
            cnt++;
        }
        // The outer grid lays out the pages and each page lays out its buttons, once all instances
        // exist.
        GridRoot.Reposition();

        foreach (UIGrid go in ListGrid)
        {
            go.Reposition();
        }

        APIService.GetListTopPlayer(APIManager.token, array_leaderboard_id.ToString());
    }

    private void SetPanelPositionOnStart()
    {
        // GetFloat yields 0 when nothing is saved for this world, which leaves the panel at its
        // start.
        float pos = PlayerPrefs.GetFloat("LEVEL_" + world.ToString());
        // The panel moves by minus the offset while its clip offset moves by plus it, so the saved
        // content window is shown again.
        panel.transform.localPosition = new Vector3(-pos, 0f, 0f);
        panel.clipOffset = new Vector3(pos, 0f, 0f);
        center.Recenter();
    }

    public void SetPanelPosition()
    {
        PlayerPrefs.SetFloat("LEVEL_" + world.ToString(), panel.clipOffset.x);
        PlayerPrefs.Save();
    }
    #endregion

    #region BUTTON_CLICKER
    public void btn_Back_Click()
    {
        Sound.Instance.click();
        isBack = true;
        // Stops any running fade coroutine before the exit fade begins.
        StopAllCoroutines();
        StartCoroutine(OnLoadingWorld());
    }

    public void btn_Level_Click()
    {
        Sound.Instance.click();
        string level_clicked = UIButton.current.name;
    }

    public void btn_Play_Click()
    {
        Sound.Instance.click();
        isBack = true;
        StopAllCoroutines();
        StartCoroutine(OnLoadLevel());
    }

    IEnumerator OnLoadLevel()
    {
        // Saving the scroll first means returning to this world reopens at the same page.
        SetPanelPosition();
        FadeOut();
        GameState.Mode = (int)PlayMode.SINGLE;
        // The wait matches the half-second anchor fade started by FadeOut.
        yield return new WaitForSeconds(.5f);
        SceneManager.LoadSceneAsync(ObjectTag.PLAY);
    }
    #endregion

    #region LEVEL_INFO

    public void ShowLevelInfo()
    {
        TopPlayer.ResetData();
        TweenAlpha.Begin(UI_Level_Info, .2f, 1f);
    }

    public void UpdateLevelInfo()
    {
        // Entry 0 fills the top-player slot and entries 1 onward become rows, so four entries give
        // the slot plus three rows; with none, the method returns without raising
        // OnUpdateLeaderboard.
        int cnt = GameState.ListDataLeaderboard.Count;
        if (cnt > 0)
        {
            TopPlayer.mu = GameState.ListDataLeaderboard[0];
        }
        else
        {
            return;
        }

        if (cnt > 1)
        {
            // The grid position is reset before new rows are added and repositioned.
            GridLevelInfo_Root.transform.localPosition = new Vector3(0f, 246f, 0f);
            for (int i = 1; i < cnt; i++)
            {
                GameObject instance = Instantiate(Prb_User, GridLevelInfo_Root.transform);
                instance.transform.localScale = Vector3.one;
                instance.transform.localPosition = Vector3.zero;
                UserHandler uh = instance.GetComponent<UserHandler>();
                uh.mu = GameState.ListDataLeaderboard[i];
            }
            GridLevelInfo_Root.Reposition();
        }

        if (OnUpdateLeaderboard != null)
        {
            OnUpdateLeaderboard();
        }
    }

    public void btn_CloseLevelInfo_Click()
    {
        Sound.Instance.click();
        TweenAlpha.Begin(UI_Level_Info, .2f, 0f);
        StopAllCoroutines();
        // Rows spawned by UpdateLevelInfo are destroyed on close so the next opening does not
        // stack onto old ones.
        foreach (UserHandler go in GridLevelInfo_Root.transform.GetComponentsInChildren<UserHandler>())
        {
            Destroy(go.gameObject);
        }
    }
    #endregion

}

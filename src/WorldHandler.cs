/*
 * Drives the world-select scene. On wake it scrolls the clipped panel to the last world the player
 * chose. It enables the worlds whose first level is unlocked and shows their star totals. Page
 * dots are highlighted as the centred world changes. Choosing a world saves it, fades the scene
 * out and loads level select, while Back or Escape fades out and loads home. The isBack flag keeps
 * more than one scene load from starting during a fade.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class WorldHandler : MonoBehaviour {
    public GameObject panel;
    public GameObject Anchor;

    /// <summary>
    /// One page dot per world, matched by index to the centred child's numeric name.
    /// </summary>
    public UISprite[] ListSprite;

    bool isBack = false;
    public UICenterOnChild center;
    /// <summary>
    /// Each entry needs child 0 to hold a UIButton, child 2 a star label, and child 3 the object
    /// that is hidden on unlock.
    /// </summary>
    public GameObject[] ListWorlds;

    void Awake()
    {
        // The panel is placed before its anchors are reset, so the anchors use the restored scroll
        // position.
        SetWorldPosition();

        panel.GetComponent<UIPanel>().ResetAnchors();
    }

    // Use this for initialization
    void Start () {
        GameState.scene = ObjectTag.WORLD;
        isBack = false;

        StartCoroutine(OnLoading());
        SetWorldUnlock();

        // The handler is attached before Recenter, so the first centring already updates the dots.
        center.onCenter += ShowPageNumber;
        center.Recenter();

    }
	
	// Update is called once per frame
	void Update () {
	    // Escape works like the Back button and uses the same guard.
	    if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isBack)
            {
                isBack = true;
                StartCoroutine(OnLoadingHome());
            }
        }
	}

    void ShowPageNumber(GameObject obj)
    {
        // The centred child's name must be an integer; any other name throws. A number outside the
        // dot range leaves every dot unhighlighted.
        int i = int.Parse(obj.name);

        for (int j = 0; j < ListSprite.Length; j++)
        {
            if (j == i)
            {
                ListSprite[j].spriteName = "cb2";
            }
            else
            {
                ListSprite[j].spriteName = "cb1";
            }
        }
    }

    IEnumerator OnLoading()
    {
        // Waiting one frame lets the scene set itself up before the fade-in starts.
        yield return new WaitForEndOfFrame();
        TweenAlpha.Begin(Anchor, 0.5f, 1, 0);
    }

    IEnumerator OnLoadingHome()
    {
        TweenAlpha.Begin(Anchor, 0.5f, 0, 0);
        yield return new WaitForSeconds(0.5f);
        // The scene is loaded only after the 0.5 second fade-out.
        SceneManager.LoadSceneAsync(ObjectTag.HOME);
    }

    IEnumerator OnLoadingChooseLevel()
    {
        // Set here so an Escape or back press during the fade does not start a second scene load.
        isBack = true;
        TweenAlpha.Begin(Anchor, 0.5f, 0, 0);
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadSceneAsync(ObjectTag.LEVEL);
    }

    #region Button
    
    public void btn_Back_Click()
    {
        Sound.Instance.click();
        if (!isBack)
        {
            isBack = true;
            StartCoroutine(OnLoadingHome());
        }
    }

    public void btn_World_Click()
    {
        Sound.Instance.click();
        // The pressed button's name picks the world. Names "0" to "5" are worlds, "6" opens the
        // store page, and any other name does nothing.
        string name = UIButton.current.name;
        switch (name)
        {
            case "0":
                LevelHandler.world = 0;
                StartCoroutine(OnLoadingChooseLevel());
                // The saved index is what SetWorldPosition reads the next time this scene opens.
                PlayerPrefs.SetInt("WORLD", 0);
                // Tracking labels are one-based, so world 0 is reported as "1".
                APIService.Tracking(SystemInfo.deviceModel, TRACKING.WORLD, "1");
                break;
            case "1":
                LevelHandler.world = 1;
                StartCoroutine(OnLoadingChooseLevel());
                PlayerPrefs.SetInt("WORLD", 1);
                APIService.Tracking(SystemInfo.deviceModel, TRACKING.WORLD, "2");
                break;
            case "2":
                LevelHandler.world = 2;
                StartCoroutine(OnLoadingChooseLevel());
                PlayerPrefs.SetInt("WORLD", 2);
                APIService.Tracking(SystemInfo.deviceModel, TRACKING.WORLD, "3");
                break;
            case "3":
                LevelHandler.world = 3;
                StartCoroutine(OnLoadingChooseLevel());
                PlayerPrefs.SetInt("WORLD", 3);
                APIService.Tracking(SystemInfo.deviceModel, TRACKING.WORLD, "4");
                break;
            case "4":
                LevelHandler.world = 4;
                StartCoroutine(OnLoadingChooseLevel());
                PlayerPrefs.SetInt("WORLD", 4);
                APIService.Tracking(SystemInfo.deviceModel, TRACKING.WORLD, "5");
                break;
            case "5":
                LevelHandler.world = 5;
                StartCoroutine(OnLoadingChooseLevel());
                PlayerPrefs.SetInt("WORLD", 5);
                APIService.Tracking(SystemInfo.deviceModel, TRACKING.WORLD, "6");
                break;
            case "6":
                // No scene change happens here, so isBack stays unchanged.
                OnOpenApp();
                break;
            default:
                break;
        }
    }

    #endregion

    void OnOpenApp()
    {
        // Opens an external store page for another app.
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.gemgalaxy");
    }

    void SetWorldUnlock()
    {
        // Each world is gated by the Locked flag of its first level: indices 0, 30, 60, 105, 150
        // and 210.
        if(GameState.DataPlayer[0].Locked == false)
        {
            ListWorlds[0].transform.GetChild(0).GetComponent<UIButton>().enabled = true;
            ListWorlds[0].transform.GetChild(2).gameObject.SetActive(true);
            ListWorlds[0].transform.GetChild(3).gameObject.SetActive(false);
            // The total is 3 × the world's level count. Indices 0 to 29 are 30 levels, which gives
            // 90.
            ListWorlds[0].transform.GetChild(2).GetComponentInChildren<UILabel>().text = StarCount(0, 30) + "/90";
        }
        if (GameState.DataPlayer[30].Locked == false)
        {
            ListWorlds[1].transform.GetChild(0).GetComponent<UIButton>().enabled = true;
            ListWorlds[1].transform.GetChild(2).gameObject.SetActive(true);
            ListWorlds[1].transform.GetChild(3).gameObject.SetActive(false);
            ListWorlds[1].transform.GetChild(2).GetComponentInChildren<UILabel>().text = StarCount(30, 60) + "/90";
        }
        if (GameState.DataPlayer[60].Locked == false)
        {
            ListWorlds[2].transform.GetChild(0).GetComponent<UIButton>().enabled = true;
            ListWorlds[2].transform.GetChild(2).gameObject.SetActive(true);
            ListWorlds[2].transform.GetChild(3).gameObject.SetActive(false);
            // Indices 60 to 104 are 45 levels, so the total is 135.
            ListWorlds[2].transform.GetChild(2).GetComponentInChildren<UILabel>().text = StarCount(60, 105) + "/135";
        }
        if (GameState.DataPlayer[105].Locked == false)
        {
            ListWorlds[3].transform.GetChild(0).GetComponent<UIButton>().enabled = true;
            ListWorlds[3].transform.GetChild(2).gameObject.SetActive(true);
            ListWorlds[3].transform.GetChild(3).gameObject.SetActive(false);
            ListWorlds[3].transform.GetChild(2).GetComponentInChildren<UILabel>().text = StarCount(105, 150) + "/135";
        }
        if (GameState.DataPlayer[150].Locked == false)
        {
            ListWorlds[4].transform.GetChild(0).GetComponent<UIButton>().enabled = true;
            ListWorlds[4].transform.GetChild(2).gameObject.SetActive(true);
            ListWorlds[4].transform.GetChild(3).gameObject.SetActive(false);
            ListWorlds[4].transform.GetChild(2).GetComponentInChildren<UILabel>().text = StarCount(150, 210) + "/180";
        }
        if (GameState.DataPlayer[210].Locked == false)
        {
            ListWorlds[5].transform.GetChild(0).GetComponent<UIButton>().enabled = true;
            ListWorlds[5].transform.GetChild(2).gameObject.SetActive(true);
            ListWorlds[5].transform.GetChild(3).gameObject.SetActive(false);
            // Indices 210 to 296 are 87 levels, so the total is 261, and DataPlayer needs at least
            // 297 entries.
            ListWorlds[5].transform.GetChild(2).GetComponentInChildren<UILabel>().text = StarCount(210, 297) + "/261";
        }
    }

    public void SetWorldPosition()
    {
        // A missing key reads as 0, so the first world shows. World n sits at x = −1250·n with a
        // matching clip offset; for example, 2 gives −2500 and 2500.
        switch (PlayerPrefs.GetInt("WORLD"))
        {
            case 0:
                panel.transform.localPosition = new Vector3(0, 0, 0);
                panel.GetComponent<UIPanel>().clipOffset = new Vector3(0, 0, 0);
                break;
            case 1:
                panel.transform.localPosition = new Vector3(-1250, 0, 0);
                panel.GetComponent<UIPanel>().clipOffset = new Vector3(1250, 0, 0);
                break;
            case 2:
                panel.transform.localPosition = new Vector3(-2500, 0, 0);
                panel.GetComponent<UIPanel>().clipOffset = new Vector3(2500, 0, 0);
                break;
            case 3:
                panel.transform.localPosition = new Vector3(-3750, 0, 0);
                panel.GetComponent<UIPanel>().clipOffset = new Vector3(3750, 0, 0);
                break;
            case 4:
                panel.transform.localPosition = new Vector3(-5000, 0, 0);
                panel.GetComponent<UIPanel>().clipOffset = new Vector3(5000, 0, 0);
                break;
            case 5:
                panel.transform.localPosition = new Vector3(-6250, 0, 0);
                panel.GetComponent<UIPanel>().clipOffset = new Vector3(6250, 0, 0);
                break;
            default:
                // Any saved value outside 0 to 5 lands one page past world 5.
                panel.transform.localPosition = new Vector3(-7500, 0, 0);
                panel.GetComponent<UIPanel>().clipOffset = new Vector3(7500, 0, 0);
                break;
        }
    }

    /// <summary>
    /// Counts locked entries in a block of 99 starting at worldindex × 99. For example, 1 covers
    /// indices 99 to 197, so the list needs (worldindex + 1) × 99 entries.
    /// </summary>
    int UnlockCount(List<Player> l, int worldindex)
    {
        int count = 0;
        for (int i = worldindex * 99; i < ((worldindex + 1) * 99); i++)
        {
            if (l[i].Locked == true)
            {
                count++;
            }
        }
        return count;
    }

    int StarCount(int min, int max)
    {
        int count = 0;
        // Max is exclusive. For example, (0, 30) sums the stars of levels 0 to 29.
        for (int i = min; i < max; i++)
        {
            count += GameState.DataPlayer[i].Stars;
        }
        return count;
    }
}

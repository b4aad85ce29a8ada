using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The home screen: arcade play opens the world map, classic play starts the play scene at stage
/// 1, and the store opens over the menu.
/// </summary>
public class HomeHandler : MonoBehaviour
{
    public static HomeHandler Instance;

    public GameObject Anchor;
    public GameObject UI_Menu;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    void Start()
    {
        GameState.scene = ObjectTag.HOME;
        StartCoroutine(OnLoading());
    }

    IEnumerator OnLoading()
    {
        yield return new WaitForEndOfFrame();
        TweenAlpha.Begin(Anchor, .5f, 1f, 0f);
    }

    IEnumerator OnLoadingScene(string scene)
    {
        TweenAlpha.Begin(Anchor, .5f, 0f, 0f);
        yield return new WaitForSeconds(.5f);
        SceneManager.LoadSceneAsync(scene);
    }

    public void btn_Arcade_Click()
    {
        Sound.Instance.click();
        StartCoroutine(OnLoadingScene(ObjectTag.WORLD));
    }

    public void btn_Classic_Click()
    {
        Sound.Instance.click();
        // Set up as GameManager.btn_Restart_Click does: stage 1, carrying the stored best score.
        Player stage = new Player();
        stage.HightScore = long.Parse(PlayerPrefs.GetString("ClassicHightScore", "0"));
        stage.Level = 0;
        stage.Name = 1;
        stage.Stars = 0;
        stage.Locked = false;
        GameState.currentPlayer = stage;
        GameState.Mode = (int)PlayMode.CLASSIC;
        GameState.score = 0;
        StartCoroutine(OnLoadingScene(ObjectTag.PLAY));
    }

    public void btn_Store_Click()
    {
        Sound.Instance.click();
        TweenAlpha.Begin(UI_Menu, .5f, 0f, 0f);
        StoreHandler.Instance.OnOpenStore_Click();
    }

    public void OnCloseStore()
    {
        TweenAlpha.Begin(UI_Menu, .5f, 1f, 0f);
    }
}

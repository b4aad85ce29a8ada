/*
 * Shows the startup screen: Start marks the scene as loading, sends an open-app tracking event
 * with the device model, and runs a coroutine that fades in, fills the loading bar, fades out and
 * loads the home scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingHandler : MonoBehaviour
{
    public GameObject Anchor;

    public GameObject LoadingBar;
    public GameObject Loading;

    // Start is called before the first frame update
    void Start()
    {
        GameState.scene = ObjectTag.LOADING;
        StartCoroutine(OnLoading());
        APIService.Tracking(SystemInfo.deviceModel, TRACKING.OPEN_APP, string.Empty);
    }

    public IEnumerator OnLoading()
    {
        yield return new WaitForEndOfFrame();
        TweenAlpha.Begin(Anchor, .5f, 1f, 0f);
        // Lets the fade-in finish before the bar fill starts.
        yield return new WaitForSeconds(.7f);

        TweenFill.Begin(LoadingBar, 1f, 1f);
        yield return new WaitForSeconds(1f);

        TweenAlpha.Begin(Anchor, .5f, 0, 0f);
        yield return new WaitForSeconds(.5f);

        SceneManager.LoadSceneAsync(ObjectTag.HOME);
    }
}

/*
 * Builds the first scene: one Managers object that carries the game state, sound, API, Facebook,
 * ad and purchase components, and the loading screen. The LoadingHandler's Anchor starts
 * transparent and its bar empty.
 */
using UnityEngine;
using static SceneKit;

/// <summary>
/// The first scene: the loading bar, and the objects kept across scenes.
/// </summary>
public static class LoadingScene
{
    public static void Build()
    {
        GameObject managers = Obj("Managers");
        GameState state = managers.AddComponent<GameState>();
        // A blank 50 by 50 texture becomes the default avatar, pivoted at its centre.
        state.AvatarDefault = UnityEngine.Sprite.Create(new Texture2D(50, 50), new Rect(0, 0, 50, 50), new Vector2(0.5f, 0.5f));
        state.AvatarDefault.name = "avatar_default";

        Sound sound = managers.AddComponent<Sound>();
        // Sound plays through this AudioSource on the same object.
        sound.audioSource = managers.AddComponent<AudioSource>();
        sound.clip_Click = new AudioClip("click");
        sound.clip_Boom = new AudioClip("boom");
        sound.clip_No_9 = new AudioClip("No_9");
        sound.clip_UnSwap = new AudioClip("unSwap");
        sound.clip_Pass = new AudioClip("pass");
        sound.clip_Fail = new AudioClip("fail");

        managers.AddComponent<APIManager>();
        FacebookHandler facebook = managers.AddComponent<FacebookHandler>();
        facebook.URL_Android = "https://play.google.com/store/apps/details?id=com.example.gemgalaxy";
        facebook.Hashtag = new string[] { "match3", "jewels" };
        managers.AddComponent<AdMobHandler>();
        managers.AddComponent<IAPHandler>();

        LoadingHandler loading = Add<LoadingHandler>("LoadingHandler");
        loading.Anchor = Panel("Anchor", loading.gameObject, 0f);
        loading.Loading = Label("Loading", loading.Anchor, "Loading...").gameObject;
        UISprite bar = Sprite("LoadingBar", loading.Anchor, "loading_bar");
        // Fill starts at 0, so the bar grows from empty.
        bar.fillAmount = 0f;
        loading.LoadingBar = bar.gameObject;
    }
}

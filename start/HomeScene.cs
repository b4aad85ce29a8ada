/*
 * Builds the home screen's objects and wires them to HomeHandler. Anchor starts transparent,
 * UI_Menu opaque under it. The Facebook buttons' lambdas look up FacebookHandler.Instance only
 * when clicked, so that handler need not exist while this scene is built.
 */
using UnityEngine;
using static SceneKit;

/// <summary>
/// The home screen: arcade, classic, the store with the booster bar, and the Facebook buttons.
/// </summary>
public static class HomeScene
{
    public static void Build()
    {
        HomeHandler home = Add<HomeHandler>("HomeHandler");
        home.Anchor = Panel("Anchor", home.gameObject, 0f);
        home.UI_Menu = Panel("UI_Menu", home.Anchor, 1f);
        Label("lbl_Title", home.UI_Menu, "Jewels");
        Button("btn_Arcade", home.UI_Menu, home.btn_Arcade_Click);
        Button("btn_Classic", home.UI_Menu, home.btn_Classic_Click);
        Button("btn_Store", home.UI_Menu, home.btn_Store_Click);
        Button("btn_LoginRead", home.UI_Menu, () => FacebookHandler.Instance.FacebookLoginWithRead());
        Button("btn_LoginPublish", home.UI_Menu, () => FacebookHandler.Instance.FacebookLoginWithPublish());
        Button("btn_Logout", home.UI_Menu, () => FacebookHandler.Instance.FacebookLogout());
        Button("btn_Share", home.UI_Menu, () => FacebookHandler.Instance.OnShareScreenShot());
        Button("btn_Invite", home.UI_Menu, () => FacebookHandler.Instance.OnInviteFriend());
        Button("btn_Page", home.UI_Menu, () => FacebookHandler.Instance.OnOpenPage());

        // The store and booster bar go under the same Anchor, so they start transparent with it.
        StoreKit.Build(home.Anchor);
    }
}

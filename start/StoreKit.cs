/*
 * Builds the store screen and the booster bar as two panels under one StoreHandler object and
 * returns that handler. Each button is wired straight to a click method, either on StoreHandler or
 * on a BoosterHandler attached to the booster panel. The handler fields that hold the panels, the
 * diamond label, the ads button, the message and the booster count labels are set only here, so
 * they are filled once Build has run.
 */
using UnityEngine;
using static SceneKit;

/// <summary>
/// The store and the booster bar, shared by the home screen and the play scene.
/// </summary>
public static class StoreKit
{
    public static StoreHandler Build(GameObject parent)
    {
        StoreHandler store = Add<StoreHandler>("StoreHandler", parent);
        store.UI_Store = Panel("UI_Store", store.gameObject, 0f);
        store.lbl_diamond = Label("lbl_diamond", store.UI_Store, "0");
        Button("btn_CloseStore", store.UI_Store, store.OnCloseStore_Click);
        Button("btn_BuyPack_1", store.UI_Store, store.btn_BuyPack_1_Click);
        Button("btn_BuyPack_2", store.UI_Store, store.btn_BuyPack_2_Click);
        Button("btn_BuyPack_3", store.UI_Store, store.btn_BuyPack_3_Click);
        Button("btn_BuyPack_4", store.UI_Store, store.btn_BuyPack_4_Click);
        Button("btn_BuyDestroy", store.UI_Store, store.btn_BuyDestroy_Click);
        Button("btn_BuyEnchant", store.UI_Store, store.btn_BuyEnchant_Click);
        Button("btn_BuyRespawn", store.UI_Store, store.btn_BuyRespawn_Click);
        Button("btn_BuySuper", store.UI_Store, store.btn_BuySuper_Click);
        // The ads button and the "Not enough diamonds" message are kept as GameObjects and start
        // hidden, so the handler holds them to switch on later.
        store.btn_WatchAds = Button("btn_WatchAds", store.UI_Store, store.btn_WatchVideo_Click).gameObject;
        store.btn_WatchAds.SetActive(false);
        store.UI_Message = Label("UI_Message", store.UI_Store, "Not enough diamonds").gameObject;
        store.UI_Message.SetActive(false);

        store.UI_Booster = Panel("UI_Booster", store.gameObject, 0f);
        BoosterHandler booster = store.UI_Booster.AddComponent<BoosterHandler>();
        // Each count label is a child of its own booster button rather than of the panel, and
        // starts at "0".
        booster.lbl_Destroy = Label("lbl_Destroy", Button("btn_Destroy", store.UI_Booster, booster.btn_Destroy_Click).gameObject, "0");
        booster.lbl_Enchant = Label("lbl_Enchant", Button("btn_Enchant", store.UI_Booster, booster.btn_Enchant_Click).gameObject, "0");
        booster.lbl_Respawn = Label("lbl_Respawn", Button("btn_Respawn", store.UI_Booster, booster.btn_Respawn_Click).gameObject, "0");
        booster.lbl_Super = Label("lbl_Super", Button("btn_Super", store.UI_Booster, booster.btn_Super_Click).gameObject, "0");
        return store;
    }
}

/*
 * Builds the level map for LevelHandler: a scroll view whose grid holds one page per step, prefabs
 * of a page and of a level button for the handler to copy, and the level info panel with a
 * leaderboard row prefab. One older level object is also built at build time, reading the world's
 * first level data straight from GameState.
 */
using UnityEngine;
using static SceneKit;

/// <summary>
/// The level map of the chosen world: pages of eight level buttons, and the level info with its
/// leaderboard.
/// </summary>
public static class LevelScene
{
    public static void Build()
    {
        LevelHandler level = Add<LevelHandler>("LevelHandler");
        level.Anchor = Panel("Anchor", level.gameObject, 0f);
        Button("btn_Back", level.Anchor, level.btn_Back_Click);
        level.panel = Panel("panel", level.Anchor, 1f).GetComponent<UIPanel>();
        level.ScrollView_Root = level.panel.gameObject.AddComponent<UIScrollView>();
        level.GridRoot = Add<UIGrid>("GridRoot", level.panel.gameObject);
        // Pages sit 640 apart, and UICenterOnChild snaps the scroll view to the nearest page.
        level.GridRoot.cellWidth = 640f;
        level.center = level.GridRoot.gameObject.AddComponent<UICenterOnChild>();

        GameObject grid = Prefab("Grid");
        UIGrid pageGrid = grid.AddComponent<UIGrid>();
        pageGrid.cellWidth = 150f;
        pageGrid.cellHeight = 150f;
        // Four buttons per line at 150 each, so a page of eight fills two rows.
        pageGrid.maxPerLine = 4;
        level.Prb_Grid = grid;
        level.Prb_Level = LevelButton();

        level.UI_Level_Info = Panel("UI_Level_Info", level.Anchor, 0f);
        // The top row keeps its pre-text; the copied user rows below pass false.
        level.TopPlayer = UserRow("TopPlayer", level.UI_Level_Info, true);
        level.Panel_LevelInfo = Panel("Panel_LevelInfo", level.UI_Level_Info, 1f).GetComponent<UIPanel>();
        level.GridLevelInfo_Root = Add<UIGrid>("GridLevelInfo_Root", level.Panel_LevelInfo.gameObject);
        level.GridLevelInfo_Root.maxPerLine = 1;
        level.GridLevelInfo_Root.cellHeight = 80f;
        Button("btn_Play", level.UI_Level_Info, level.btn_Play_Click);
        Button("btn_Close", level.UI_Level_Info, level.btn_CloseLevelInfo_Click);
        // Built with no parent, then turned into a prefab that the handler copies for each
        // leaderboard entry.
        level.Prb_User = EngineHost.MakePrefab(UserRow("User", null, false).gameObject);
        OldLevelButton(level.Anchor);
    }

    /// <summary>The older level button, for the first level of the world; its BG is the button.</summary>
    static void OldLevelButton(GameObject parent)
    {
        level old = Add<level>("level", parent);
        old.BG = Sprite("BG", old.gameObject, "BG_Level");
        // The UIButton starts disabled, so it alone does not make BG clickable for Commands.Click.
        old.BG.gameObject.AddComponent<UIButton>().enabled = false;
        old.lbl_title = Label("lbl_title", old.gameObject);
        old.lbl_owner = Label("lbl_owner", old.gameObject);
        old.ListStar = Many("star", old.gameObject, 3, (n, p) => Sprite(n, p, "star_off"));
        old.owner_avatar = Add<UI2DSprite>("owner_avatar", old.gameObject);
        // Read while the scene is built, so GameState.DataPlayer and LevelHandler.world must
        // already be set.
        old.map_player = GameState.DataPlayer[GameState.worldStart[LevelHandler.world]];
    }

    static GameObject LevelButton()
    {
        GameObject go = Prefab("Level");
        ButtonLevelHandler btn = go.AddComponent<ButtonLevelHandler>();
        btn.BG = go.AddComponent<UISprite>();
        btn.BG.spriteName = "BG_Level";
        btn.button = go.AddComponent<UIButton>();
        btn.button.enabled = false;
        btn.lbl_LevelName = Label("lbl_LevelName", go);
        // The level name label starts hidden.
        btn.lbl_LevelName.gameObject.SetActive(false);
        btn.Stars = Many("star", go, 3, (n, p) => Sprite(n, p, "star_off"));
        btn.Lock = Sprite("Lock", go, "lock").gameObject;
        btn.spr_PlayerAvatar = Add<UI2DSprite>("spr_PlayerAvatar", go);
        btn.lbl_PlayerName = Label("lbl_PlayerName", go);
        return go;
    }

    static UserHandler UserRow(string name, GameObject parent, bool preText)
    {
        UserHandler row = Add<UserHandler>(name, parent);
        row.lbl_Rank = Label("lbl_Rank", row.gameObject);
        row.lbl_Name = Label("lbl_Name", row.gameObject);
        row.lbl_Score = Label("lbl_Score", row.gameObject);
        row.spr_PlayerAvatar = Add<UI2DSprite>("spr_PlayerAvatar", row.gameObject);
        row.is_PreText_Rank = preText;
        row.is_PreText_Name = preText;
        row.is_PreText_Score = preText;
        return row;
    }
}

/*
 * Builds the play scene around GameManager: its HUD under Anchor, then the pause, win, lose and
 * rate screens, each a panel at alpha 0 that Commands cannot reach until it is faded in. Board
 * adds the JewelSpawn and CellScript prefabs and the Effect prefabs. The store and booster bar go
 * last, under Anchor.
 */
using UnityEngine;
using static SceneKit;

/// <summary>
/// The play scene: GameManager with its screens, the board at the world origin (a jewel of cell
/// (x, y) stands at (x, y)), the effects, the store and the booster bar.
/// </summary>
public static class PlayScene
{
    public static void Build()
    {
        GameManager game = Add<GameManager>("GameManager");
        // UtilityProcess is added disabled, so its drop-and-refill Update does not run until
        // something enables it.
        game.gameObject.AddComponent<UtilityProcess>().enabled = false;
        GameObject root = game.gameObject;

        game.Anchor = Panel("Anchor", root, 0f);
        game.BG_Play = Sprite("BG_Play", game.Anchor);
        Add<Screenresuluton>("Screenresuluton").cube = game.BG_Play.gameObject;
        Button("btn_Pause", game.Anchor, game.btn_Pause_Click);
        game.lbl_Score = Label("lbl_Score", game.Anchor, "0");
        game.lbl_BestScore = Label("lbl_BestScore", game.Anchor, "0");
        game.lbl_Level = Label("lbl_Level", game.Anchor);
        game.TimeBar = Add<UISlider>("TimeBar", game.Anchor);
        game.Plasma = Many("Plasma", game.Anchor, 2, (n, p) => Obj(n, p));
        // Both plasma objects start inactive.
        game.Plasma[0].SetActive(false);
        game.Plasma[1].SetActive(false);
        game.starwin = Obj("starwin", game.Anchor);
        game.NumberLevel = Panel("NumberLevel", game.Anchor, 0f);
        game.spr_NumberLevel = Many("spr_NumberLevel", game.NumberLevel, 2, (n, p) => Sprite(n, p));
        game.Combo_Root = Panel("Combo_Root", game.Anchor, 0f);
        game.Number_Root = Obj("Number_Root", game.Combo_Root);
        game.spr_Combo = Many("spr_Combo", game.Number_Root, 2, (n, p) => Sprite(n, p));
        game.JewelBonus = Label("JewelBonus", game.Anchor, "Bonus").gameObject;
        // The bonus and no-move labels start at alpha 0, so Show lists them without their children
        // and Click skips them.
        game.JewelBonus.GetComponent<UILabel>().alpha = 0f;
        game.NoMoreMove = Label("NoMoreMove", game.Anchor, "No more moves").gameObject;
        game.NoMoreMove.GetComponent<UILabel>().alpha = 0f;
        game.UI_Message = Panel("UI_Message", root, 0f);
        game.BlackCamera = Panel("BlackCamera", root, 0f);
        game.CellBorder = Prefab("CellBorder");

        game.UI_Pause = Panel("UI_Pause", root, 0f);
        Button("btn_Resume", game.UI_Pause, game.btn_Resume_Click);
        Button("btn_Menu", game.UI_Pause, game.btn_Menu_Click);
        // Only the pause screen's restart button is kept as a field; the other restart buttons
        // share its name.
        game.btn_Restart = Button("btn_Restart", game.UI_Pause, game.btn_Restart_Click).gameObject;
        Button("btn_Rate", game.UI_Pause, game.btn_Rate_Click);
        // The store opens over the paused game in place of the pause screen; closing it resumes.
        UIButton store = Button("btn_Store", game.UI_Pause, () => TweenAlpha.Begin(game.UI_Pause, 0.15f, 0f));
        // Add appends after the fade set by Button, so one click fades the pause screen out over
        // 0.15 s and opens the store.
        EventDelegate.Add(store.onClick, () => StoreHandler.Instance.OnOpenStore_Click());

        game.UI_Win = Panel("UI_Win", root, 0f);
        game.lbl_WinInfo = Many("lbl_WinInfo", game.UI_Win, 3, (n, p) => Label(n, p));
        game.spr_win_star = Many("spr_win_star", game.UI_Win, 3, (n, p) => Sprite(n, p, "star_off"));
        Button("btn_Next", game.UI_Win, game.btn_Next_Click);
        // btn_Menu and btn_Restart repeat across screens; Click takes the first visible one, so
        // only the screen faded in matters.
        Button("btn_Menu", game.UI_Win, game.btn_Menu_Click);
        Button("btn_Restart", game.UI_Win, game.btn_Restart_Click);

        game.UI_Lose = Panel("UI_Lose", root, 0f);
        game.lbl_LoseInfo = Many("lbl_LoseInfo", game.UI_Lose, 2, (n, p) => Label(n, p));
        Button("btn_Restart", game.UI_Lose, game.btn_Restart_Click);
        Button("btn_Menu", game.UI_Lose, game.btn_Menu_Click);
        Button("btn_WatchVideo", game.UI_Lose, game.btn_WatchVideo_Click);

        game.UI_RateUs = Panel("UI_RateUs", root, 0f);
        Button("btn_RateUs", game.UI_RateUs, game.btn_RateUs_Click);
        Button("btn_CloseRateUs", game.UI_RateUs, game.btn_CloseRateUs_Click);

        // The board is a separate root named "Board", which Commands.Show leaves out of its tree.
        Board();
        StoreKit.Build(game.Anchor);
    }

    static void Board()
    {
        GameObject board = Obj("Board");
        JewelSpawn spawn = board.AddComponent<JewelSpawn>();
        spawn.JewelPrefab = Prefab("Jewel");
        spawn.JewelPrefab.AddComponent<Jewel>();
        // The collider lets taps hit a jewel. Commands.Board finds the child named "Render" by
        // name to read its animator state.
        spawn.JewelPrefab.AddComponent<BoxCollider2D>();
        GameObject render = Obj("Render", spawn.JewelPrefab);
        render.AddComponent<Animator>();
        render.AddComponent<Render>();

        CellScript cells = board.AddComponent<CellScript>();
        cells.CellPrefab = Prefab("Cell");
        cells.CellPrefab.AddComponent<Cell>();
        cells.EffectPrefab = Prefab("Cell-Ice");
        cells.EffectPrefab.AddComponent<BoxCollider2D>();

        Effect effect = Add<Effect>("Effect");
        effect.Effects = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Prefab i is named after the EFFECT_TYPE member of value i; a value with no member
            // would be named by its number.
            effect.Effects[i] = Prefab(((EFFECT_TYPE)i).ToString());
            effect.Effects[i].AddComponent<Animator>();
        }
    }
}

/*
 * Tests play Arcade and Classic rounds reached from the menus: swaps that clear a line or go back,
 * the idle hint, the selection view, background scaling, boards without moves, losing on time,
 * winning by clearing cell effects, Classic stages, boosters and pause. Plain and Set place lines
 * at known cells, and Waits give the animations, falls and panels time to finish before checks.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the board, played from the start's scenes by clicks and taps.
/// </summary>
public class BoardTests : BoardTest
{
    [Fact]
    public void ArcadeSwapClearsALineAndRefillsOrSwapsBack()
    {
        Arcade();
        Plain();
        Jewel left = J(5, 8), right = J(6, 8);
        // (5, 8) is 3 and (6, 8) is 4, so this swap makes no line and both jewels return, the
        // right one back to (6, 8) at z -1.
        Swap(5, 8, 6, 8);
        Wait(0.5f);
        Assert.Same(left, J(5, 8));
        Assert.Equal(new Vector3(6, 8, -1), right.transform.localPosition);

        Set(1, 0, 0);
        Set(2, 1, 0);
        Jewel[,] old = Snapshot();
        // The 0 from (2, 1) lands on (2, 0), making 0 0 0 on x 0 to 2 of row 0, while (3, 0) stays
        // 3; those three jewels go and score 300.
        Swap(2, 1, 2, 0);
        Assert.True(old[0, 0].isDestroy && old[1, 0].isDestroy && old[2, 1].isDestroy);
        Assert.False(old[2, 0].isDestroy);
        Assert.Equal(300, GameState.score);
        Wait(1.5f);
        // The jewel swapped up to (2, 1) falls back to (2, 0), and the one from (0, 1) falls to
        // (0, 0).
        Assert.Same(old[2, 0], J(2, 0));
        Assert.Same(old[0, 1], J(0, 0));
        Assert.All(JewelSpawn.JewelList.Cast<GameObject>(), go => Assert.False(go.GetComponent<Jewel>().isMove));
    }

    [Fact]
    public void IdleBoardBlinksAHintAfterAFewSeconds()
    {
        Classic();
        Plain();
        Set(1, 0, 0);
        Set(2, 1, 0);
        // Swapping (1, 0) with (2, 0) would put its 0 under (2, 1) and (2, 2), both 0, so that
        // pair blinks once the board has been idle long enough.
        Wait(10.5f);
        Assert.Contains("hint (blinking): 1,0 2,0", Commands.Show());
    }

    [Fact]
    public void BoardViewMarksTheSelectedJewelUntilItsSwap()
    {
        Arcade();
        Plain();
        Commands.Tap(0, 0);
        // The tapped jewel at (0, 0) is shown with '>'; after the neighbour's tap the swap starts
        // and no jewel stays marked.
        Assert.Contains("\n0 >0 ", Commands.Show());
        Commands.Tap(1, 0);
        Assert.DoesNotContain(">", Commands.Show().Split("selected)")[1]);
    }

    [Fact]
    public void PlayFitsItsBackgroundToTheScreenRatio()
    {
        Classic();
        // 1280 / 720 is about 1.77778, so the expected x scale is about 1.00139, checked to 5
        // decimals.
        Assert.Equal(1f + 1.7791667f - 1280f / 720f, Game.BG_Play.transform.localScale.x, 5);
    }

    [Fact]
    public void ArcadeWithNoMoveLeftShowsTheMessageAndRespawns()
    {
        Arcade();
        Plain();
        Jewel old = J(0, 0);
        // Plain leaves no move: the message shows within 8.5 seconds and is gone 3 seconds later.
        Wait(8.5f);
        Assert.Equal(1f, Alpha(Game.NoMoreMove));
        Wait(3f);
        Assert.Equal(0f, Alpha(Game.NoMoreMove));
        // Unity's == on the destroyed jewel reports null, so the board was respawned, and the new
        // board has a move.
        Assert.True(old == null);
        Supporter sp = new Supporter();
        sp.SetVirtualJewel();
        Assert.NotNull(sp.MoveSupportGameObject()[0]);
        Assert.False(Game.IsLose);
    }

    [Fact]
    public void ClassicWithNoMoveLeftLoses()
    {
        Classic();
        Plain();
        // The score set here is what becomes the stored Classic best and the lose screen's figure.
        GameState.score = 700;
        Wait(8.5f);
        Assert.True(Game.IsLose);
        Assert.Equal(1f, Alpha(Game.UI_Lose));
        Assert.Contains("CLASSIC_LEVEL_LOSE 1", Backend.Tracked);
        Assert.Equal("700", PlayerPrefs.GetString("ClassicHightScore", "0"));
        Assert.Equal("700", Game.lbl_LoseInfo[1].text);
    }

    [Fact]
    public void ArcadeTimeRunningOutLoses()
    {
        Arcade();
        Wait(3f);
        // Half a second is left, so the 1 second Wait runs it out.
        GameState.time = 0.5f;
        Wait(1f);
        Assert.True(Game.IsLose);
        Assert.Equal(1f, Alpha(Game.UI_Lose));
        Assert.Contains("sound: fail", Log.ToString());
    }

    [Fact]
    public void ClearingTheLastCellEffectWinsSavesAndUnlocksTheNextLevel()
    {
        // A login first lets the winning score reach the backend, which the level info checks at
        // the end.
        Click("btn_LoginRead");
        Wait(0.1f);
        Arcade();
        Plain();
        // Of the four effects of level 1, only (4, 5) is left.
        CellScript.Cells[2, 3].GetComponent<Cell>().RemoveCellEffect();
        CellScript.Cells[4, 3].GetComponent<Cell>().RemoveCellEffect();
        CellScript.Cells[2, 5].GetComponent<Cell>().RemoveCellEffect();
        Set(5, 5, 2);
        Set(3, 6, 2);
        Jewel covered = J(4, 5);
        // The 2 moved onto (3, 5) lines up with (4, 5), which is (4 + 10) % 6 = 2, and (5, 5); the
        // line clears the effect under (4, 5) but leaves that jewel in place.
        Swap(3, 6, 3, 5);
        Assert.False(covered.isDestroy);
        Assert.Equal(0, CellScript.map[4, 5]);
        Wait(12f);
        Assert.True(Game.IsWin);
        Assert.Equal(1f, Alpha(Game.UI_Win));
        long score = long.Parse(Game.lbl_WinInfo[0].text);
        // The bonus row is whole seconds left times 500, and the score exceeds it.
        Assert.Equal((int)GameState.time * 500, long.Parse(Game.lbl_WinInfo[2].text));
        Assert.True(score > long.Parse(Game.lbl_WinInfo[2].text));
        // The win is saved to PlayerPrefs: the high score, at least one star, and level 2
        // unlocked.
        Player saved = new PlayerPrefsSerializer().LoadPref()[0];
        Assert.Equal(score, saved.HightScore);
        Assert.True(saved.Stars >= 1);
        Assert.False(new PlayerPrefsSerializer().LoadPref()[1].Locked);

        Click("btn_Menu");
        Wait(1.5f);
        Assert.Equal(ObjectTag.LEVEL, EngineHost.CurrentScene);
        Assert.Contains("request: SetScore", Log.ToString());
        Click("0");
        Wait(0.1f);
        Assert.Equal("Owner:" + Facebook.Unity.FB.TestUserName, LevelHandler.Instance.TopPlayer.lbl_Name.text);
        Assert.Equal("Score:" + score, LevelHandler.Instance.TopPlayer.lbl_Score.text);
        // Level 2's button now takes a click, as it is unlocked.
        Assert.True(Commands.Click("1"));
    }

    [Fact]
    public void ClassicBarFullStartsTheNextStageAndKeepsTheBest()
    {
        Classic();
        Wait(3f);
        Plain();
        Set(1, 0, 0);
        Set(2, 1, 0);
        // 4950 plus the 300 of the line below fills the bar and starts stage 2.
        Game.scorebar = 4950;
        Swap(2, 1, 2, 0);
        Wait(4f);
        Assert.Equal(2, GameState.currentPlayer.Name);
        Assert.Equal("2", Game.lbl_Level.text);
        Assert.Contains("CLASSIC_LEVEL_DONE 1", Backend.Tracked);
        string best = PlayerPrefs.GetString("ClassicHightScore", "0");
        Assert.True(long.Parse(best) >= 300);
        Assert.Equal(best, Game.lbl_BestScore.text);
    }

    [Fact]
    public void BoostersDestroyEnchantSuperAndRespawnEachSpendACharge()
    {
        // Charges are set before the game loads them: two destroys and one of each other booster.
        PlayerPrefs.SetInt("BOOSTER_DESTROY", 2);
        PlayerPrefs.SetInt("BOOSTER_ENCHANT", 1);
        PlayerPrefs.SetInt("BOOSTER_SUPER", 1);
        PlayerPrefs.SetInt("BOOSTER_RESPAWN", 1);
        Arcade();
        Jewel first = J(0, 0);
        Click("btn_Destroy");
        Commands.Tap(0, 0);
        Assert.True(first.isDestroy);
        Click("btn_Destroy");
        // The second destroy lands on (2, 3), a cell of level 1 with an effect, and clears that
        // effect.
        Commands.Tap(2, 3);
        Assert.Equal(0, CellScript.map[2, 3]);
        Click("btn_Enchant");
        Commands.Tap(6, 0);
        Assert.Equal(1, J(6, 0).PowerUp);
        Click("btn_Super");
        Commands.Tap(6, 4);
        Assert.Equal(9, J(6, 4).type);
        Jewel kept = J(3, 8);
        Click("btn_Respawn");
        Wait(0.1f);
        // Respawn replaces every jewel, so the kept one reads as null under Unity's ==.
        Assert.True(kept == null);
        BoosterHandler booster = BoosterHandler.Instance;
        Assert.Equal(0, booster.number_destroy + booster.number_enchant + booster.number_super + booster.number_respawn);
        Assert.Equal("0", booster.lbl_Destroy.text);
    }

    [Fact]
    public void PauseAndResumeByButtonAndEscapeThenRestartAndMenu()
    {
        Classic();
        Click("btn_Pause");
        Wait(0.3f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(1f, Alpha(Game.UI_Pause));
        Click("btn_Resume");
        Wait(0.3f);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0f, Alpha(Game.UI_Pause));
        Commands.Key("escape");
        Wait(0.3f);
        Assert.True(GameManager.isPause);
        // Escape toggles the pause; the second press ends it at once, with no Wait.
        Commands.Key("escape");
        Assert.False(GameManager.isPause);
        Click("btn_Pause");
        Wait(0.3f);
        Click("btn_Restart");
        Wait(1f);
        Assert.Equal(ObjectTag.PLAY, EngineHost.CurrentScene);
        // Restart leaves the pause behind, back at full time scale.
        Assert.Equal(1f, Time.timeScale);
        Click("btn_Pause");
        Wait(0.3f);
        Click("btn_Menu");
        Wait(1f);
        Assert.Equal(ObjectTag.HOME, EngineHost.CurrentScene);
    }
}

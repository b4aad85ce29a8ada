/*
 * Tests walk the home, world and level map scenes by clicks and the Escape key, and check the
 * level list: loaded at start, stored in PlayerPrefs through PlayerPrefsSerializer, and written to
 * a file through PlayerUtils. GameState.DataPlayer holds one entry per level, thirty per world, so
 * index 30 is level 31, the first of world 2.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class NavigationTests : GameTest
{
    [Fact]
    public void LoadingRunsIntoHome()
    {
        Assert.Equal(ObjectTag.HOME, EngineHost.CurrentScene);
        Assert.Equal(ObjectTag.HOME, GameState.scene);
        Assert.Equal(297, GameState.DataPlayer.Count);
        Assert.False(GameState.DataPlayer[0].Locked);
        Assert.True(GameState.DataPlayer[1].Locked);
    }

    [Fact]
    public void WorldMapShowsUnlockedWorldsWithTheirStars()
    {
        // World 1 sums 3 + 2 = 5 of its 30 levels times 3 stars, 90; index 31 gives world 2 one
        // star, and unlocking index 30 opens world 2 while world 3 stays locked.
        GameState.DataPlayer[0].Stars = 3;
        GameState.DataPlayer[29].Stars = 2;
        GameState.DataPlayer[30].Locked = false;
        GameState.DataPlayer[31].Stars = 1;
        Click("btn_Arcade");
        Wait(1.5f);

        WorldHandler world = Find<WorldHandler>();
        Assert.Equal(ObjectTag.WORLD, GameState.scene);
        Transform first = world.ListWorlds[0].transform;
        Assert.True(first.GetChild(0).GetComponent<UIButton>().enabled);
        Assert.False(first.GetChild(3).gameObject.activeSelf);
        Assert.Equal("5/90", first.GetChild(2).GetComponentInChildren<UILabel>().text);
        Assert.Equal("1/90", world.ListWorlds[1].transform.GetChild(2).GetComponentInChildren<UILabel>().text);
        Transform third = world.ListWorlds[2].transform;
        Assert.False(third.GetChild(0).GetComponent<UIButton>().enabled);
        Assert.True(third.GetChild(3).gameObject.activeSelf);
        // The locked world's button takes no click.
        Assert.False(Commands.Click("2"));
    }

    [Fact]
    public void ChoosingAWorldOpensItsLevelButtons()
    {
        GameState.DataPlayer[30].Locked = false;
        GameState.DataPlayer[30].Stars = 2;
        Click("btn_Arcade");
        Wait(1.5f);
        Click("1");
        Wait(1.5f);

        Assert.Equal(ObjectTag.LEVEL, GameState.scene);
        Assert.Equal(1, PlayerPrefs.GetInt("WORLD"));
        ButtonLevelHandler[] buttons = Find<LevelHandler>().GridRoot.GetComponentsInChildren<ButtonLevelHandler>();
        Assert.Equal(30, buttons.Length);
        // The thirty buttons sit under four direct children of the grid.
        Assert.Equal(4, Find<LevelHandler>().GridRoot.transform.childCount);
        Assert.Equal("1", buttons[0].lbl_LevelName.text);
        // Labels count from 1 within the world, while level_id and the leaderboard id carry the
        // level number across all worlds.
        Assert.Equal(31, buttons[0].level_id);
        Assert.Equal("A_L_31", buttons[0].leaderboard_id);
        // Two stars light stars 0 and 1 and leave star 2 off.
        Assert.Equal("star_on", buttons[0].Stars[1].spriteName);
        Assert.Equal("star_off", buttons[0].Stars[2].spriteName);
        Assert.False(buttons[0].Lock.activeSelf);
        Assert.Equal("2", buttons[1].lbl_LevelName.text);
        Assert.True(buttons[1].Lock.activeSelf);
        Assert.False(buttons[1].button.enabled);
    }

    [Fact]
    public void BackFromTheLevelMapShowsTheSavedWorldPage()
    {
        GameState.DataPlayer[30].Locked = false;
        Click("btn_Arcade");
        Wait(1.5f);
        Click("1");
        Wait(1.5f);
        Click("btn_Back");
        Wait(1.5f);

        WorldHandler world = Find<WorldHandler>();
        Assert.Equal(ObjectTag.WORLD, GameState.scene);
        Assert.Equal("1", world.center.centeredObject.name);
        // The saved world page is restored: page 1 centred, the panel moved to -1250 and its page
        // mark lit.
        Assert.Equal(-1250f, world.panel.transform.localPosition.x);
        Assert.Equal("cb2", world.ListSprite[1].spriteName);
        Assert.Equal("cb1", world.ListSprite[0].spriteName);

        Input.PressKey(KeyCode.Escape);
        Wait(1f);
        Assert.Equal(ObjectTag.HOME, GameState.scene);
    }

    [Fact]
    public void LevelListSurvivesARestart()
    {
        PlayerPrefsSerializer prefs = new PlayerPrefsSerializer();
        prefs.Maps = prefs.LoadPref();
        Player second = prefs.Maps[1];
        second.Locked = false;
        second.Stars = 3;
        second.HightScore = 81000;
        // Key 2 is the level number of the entry at index 1.
        prefs.Update(2, second);

        Restart();

        Assert.False(GameState.DataPlayer[1].Locked);
        Assert.Equal(3, GameState.DataPlayer[1].Stars);
        Assert.Equal(81000, GameState.DataPlayer[1].HightScore);
        Assert.True(GameState.DataPlayer[2].Locked);
        Assert.Equal(1, GameState.DataPlayer[30].Name);
        Assert.Equal(31, GameState.DataPlayer[30].Level);
        PlayerPrefs.DeleteAll();
        // With PlayerPrefs emptied there is no level list to load.
        Assert.Empty(new PlayerPrefsSerializer().LoadPref());
    }

    [Fact]
    public void PlayerUtilsSavesAndLoadsALevelListThroughItsFile()
    {
        PlayerUtils utils = new PlayerUtils();
        utils.path = Path.Combine(Path.GetTempPath(), "jewel-tests-levels.xml");
        utils.Maps = new List<Player> { new Player { Level = 1, Name = 1 }, new Player { Level = 2, Name = 2, Locked = true } };
        utils.Save();
        // Updating level 2 replaces its entry whole, so Locked falls back to false, and the change
        // reaches the file.
        utils.Update(new Player { Level = 2, Name = 2, Stars = 2 });
        // Level 9 is not in the list, so this update adds nothing and two entries load back.
        utils.Update(new Player { Level = 9, Name = 9 });

        List<Player> loaded = new PlayerUtils { path = utils.path }.load();
        Assert.Equal(2, loaded.Count);
        Assert.Equal(2, loaded[1].Stars);
        Assert.False(loaded[1].Locked);
    }
}

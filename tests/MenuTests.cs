/*
 * Checks the main menu, level select and loading screens through typed commands and key presses.
 * It covers the dialogs reached with Escape, the sound toggle, the music player kept across
 * scenes, and how level icons show their lock, current marker and stars. It also covers the order
 * of scenes from choosing a level to the city, and resetting and completing progress. Lookups read
 * the live scene, so most checks follow a short wait that lets a newly loaded scene run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void MenuDialogsLeadFromRatePromptToExit()
    {
        // Time scale is set to 0 first, so that loading the main menu can be seen to restore it to
        // 1 and to set landscape orientation.
        Time.timeScale = 0;
        Run("send MainMenu play MainMenu", "wait 0.1");
        Assert.False(Shown("Rate") || Shown("Exit"));
        Assert.Equal((ScreenOrientation.Landscape, 1f), (Screen.orientation, Time.timeScale));

        // Escape opens the rate prompt, and Rate later swaps it for the exit dialog. No hides that
        // dialog and brings back the main panel, which is hidden here first so that its return can
        // be checked.
        Run("key Escape");
        Assert.True(Shown("Rate"));
        Run("send MainMenu Ratelater");
        Assert.False(Shown("Rate"));
        Assert.True(Shown("Exit"));
        Host.Find("MainPanel").SetActive(false);
        Run("send MainMenu ExitNo");
        Assert.False(Shown("Exit"));
        Assert.True(Shown("MainPanel"));

        // RateNow and rateUrl open the same store page. Exityes prints Quit and marks the host as
        // quit.
        var store = "OpenURL https://play.google.com/store/apps/details?id=com.example.game";
        Assert.Equal(store, Run("send MainMenu RateNow").Trim());
        Assert.Equal(store, Run("send MainMenu rateUrl").Trim());
        Assert.StartsWith("OpenURL https://play.google.com/store/apps/dev?id=", Run("send MainMenu moregames"));
        Assert.Equal("Quit", Run("send MainMenu Exityes").Trim());
        Assert.True(Host.Quitted);
    }

    [Fact]
    public void SoundButtonTogglesVolumeAndItsIcon()
    {
        var sprites = Get<MainMenu>("MainMenu").sp;
        // Each toggle flips the listener volume between 0 and 1, and the icon between the first
        // and second sprite.
        Run("send MainMenu triggerAudio");
        Assert.Equal(0, AudioListener.volume);
        Assert.Same(sprites[1], Get<Image>("Volume").sprite);
        Run("send MainMenu triggerAudio");
        Assert.Equal(1, AudioListener.volume);
        Assert.Same(sprites[0], Get<Image>("Volume").sprite);
    }

    [Fact]
    public void PlayLoadsTheNamedScene()
    {
        ToLevelSelect();
        Assert.Equal("LevelSelect", Scene);
    }

    [Fact]
    public void OneMusicPlayerSurvivesAndPlaysTheCityClipInTheCity()
    {
        var music = MusicManger.ins;
        ToLevelSelect();
        // Going back to the main menu keeps the very same music object, and exactly one is active.
        Run("send LevelManger MainMenu", "wait 0.1");
        Assert.Same(music, MusicManger.ins);
        Assert.Single(Host.Active(), go => go.name == "Music");
        // The Music command plays the first clip, and entering level 1 switches to the second.
        Run("send Music Music");
        Assert.Same(music.clips[0], music.GetComponent<AudioSource>().clip);
        Play(1);
        Assert.Same(music.clips[1], music.GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void LevelSelectShowsEachLevelsLockCurrentMarkerAndStars()
    {
        ToLevelSelect();
        (LevelManger.ins.Levels[1], LevelManger.ins.Stars[0], LevelManger.ins.currentLevel) = (true, 2, 2);
        SceneManager.LoadScene("LevelSelect");
        Host.Frame(Program.Step);

        // Icons alternate between two rows in level order: odd levels go in Row1 and even levels
        // in Row2.
        var icons = Host.Active().Where(go => go.GetComponent<Levels>() != null).Select(Host.Path);
        Assert.Equal(new[] { "Row1/1", "Row2/2", "Row1/3", "Row2/4", "Row1/5", "Row2/6" }, icons);
        var (one, two, three) = (Icon(1), Icon(2), Icon(3));
        // Level 1 is unlocked and shows two stars but is not current. Level 2 is playable and
        // marked current, with no stars yet. Level 3 is locked, with its button off and its number
        // hidden.
        Assert.Equal(2, one.Stars.Count(Shown));
        Assert.False(Shown(one.CurrentLevel));
        Assert.True(two.btn.interactable && Shown(two.LevelNo.gameObject) && Shown(two.CurrentLevel));
        Assert.Equal("2", two.LevelNo.text);
        Assert.False(Shown(two.LockIcon) || two.Stars.Any(Shown));
        Assert.False(three.btn.interactable || Shown(three.LevelNo.gameObject));
        Assert.True(Shown(three.LockIcon));
    }

    [Fact]
    public void IconModePutsEveryLevelInTheFirstRowWithItsOwnSprite()
    {
        ToLevelSelect();
        // The icon prefab is taken from the real level select before the host is reset. A manager
        // built by hand then runs with two levels, icon mode on and its own save file.
        var prefab = LevelManger.ins.IconPrefab;
        var sprites = new[] { new Sprite(), new Sprite() };
        Host.Reset(data);
        Load(() =>
        {
            var manger = new GameObject("LevelManger").AddComponent<LevelManger>();
            (manger.TotalLevels, manger.icons, manger.icon, manger.IconPrefab) = (2, true, sprites, prefab);
            (manger.parentFirst, manger.fileName) = (new GameObject("Row").transform, "/icons.dat");
        });
        // In icon mode both levels go into the single first row, each icon gets the sprite at its
        // own index, and level 1 starts playable and current.
        Assert.Equal(new[] { "Row/1", "Row/2" }, Host.Active().Where(go => go.GetComponent<Levels>() != null).Select(Host.Path));
        Assert.Same(sprites[1], Get<Image>("2").sprite);
        Assert.True(Icon(1).btn.interactable && Shown(Icon(1).CurrentLevel));
    }

    [Fact]
    public void ChoosingALevelStoresItsNumberAndOpensLoading()
    {
        ToLevelSelect();
        // Choosing icon 1 stores 1 as both CurrentLevel and Complete, then opens the Loading
        // scene.
        Run("send 1 Play", "wait 0.1");
        Assert.Equal((1, 1), (PlayerPrefs.GetInt("CurrentLevel"), PlayerPrefs.GetInt("Complete")));
        Assert.Equal("Loading", Scene);
    }

    [Fact]
    public void LoadingOpensTheNextSceneAfterASecond()
    {
        ToLevelSelect();
        // Loading holds for about a second: it is still shown after 1.0 s, and the City scene is
        // active by 1.2 s.
        Run("send 1 Play", "wait 0.1", "wait 0.9");
        Assert.Equal("Loading", Scene);
        Run("wait 0.2");
        Assert.Equal("City", Scene);
    }

    [Fact]
    public void ResetRestoresFirstRunAndCompletedUnlocksTheNextLevel()
    {
        ToLevelSelect();
        var manger = LevelManger.ins;
        // Completed 2 unlocks level 2 and gives level 1 two stars. Reset restores the first run,
        // with only level 1 unlocked, and a fresh start shows that the reset was saved.
        Run("send LevelManger Completed 2", "wait 0.1");
        Assert.True(manger.Levels[1]);
        Assert.Equal(2, manger.Stars[0]);
        Assert.False(Shown(Icon(2).LockIcon));

        Run("send LevelManger Reset", "wait 0.1");
        Assert.Equal(new[] { true, false, false, false, false, false }, manger.Levels);
        Assert.Equal(0, manger.Stars[0]);
        Assert.True(Shown(Icon(2).LockIcon));
        Run("send LevelManger MainMenu", "wait 0.1");
        Assert.Equal("MainMenu", Scene);

        Program.Start(data);
        ToLevelSelect();
        Assert.False(LevelManger.ins.Levels[1]);

        // With every level unlocked the current level is 6, so Completed 2 writes two stars into
        // index 5.
        UnlockAll();
        Run("send LevelManger Completed 2", "wait 0.1");
        Assert.Equal(2, LevelManger.ins.Stars[5]);
    }
}

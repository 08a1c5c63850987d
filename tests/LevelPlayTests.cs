/*
 * Plays levels 1 and 2 through typed commands, entering each level from its level-select icon, and
 * checks the level labels, countdown, pause, win and fail panels, score and saved progress. Waits
 * advance game time in fixed steps, so each check lands just before or just after a timed event,
 * as with 0.9 and then 0.2 seconds around a one-second delay.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelPlayTests : GameTest
{
    [Fact]
    public void TheChosenLevelIsSetUp()
    {
        Play(1);
        Assert.True(Shown("Level 1"));
        Assert.False(Shown("Level 2"));
        // Level 1 sets 60 seconds, 10 bullets and 3 targets, shown both as goal labels and as
        // remaining counters.
        Assert.Equal(("60", "10", "3"), (TextOf("Time"), TextOf("Bullets"), TextOf("Targets")));
        Assert.Equal(("10", "3"), (TextOf("BulletsLeft"), TextOf("TargetsLeft")));
        Assert.Equal(0, Get<LevelManager>("LevelManager").ammo[0]);
        Assert.Same(MusicManger.ins.clips[1], MusicManger.ins.GetComponent<AudioSource>().clip);
    }

    [Fact]
    public void TheCountdownShowsMinutesAndSecondsAndFailsAtZero()
    {
        Play(1);
        // 598 waits of 0.1 s cover 59.8 of the 60 seconds. The timer text is sampled after each
        // wait, so it must never read 0:60 and must pad seconds to two digits, as in 0:05.
        var shown = Enumerable.Range(0, 598).Select(_ => { Run("wait 0.1"); return TextOf("Timer"); }).ToList();
        Assert.DoesNotContain("0:60", shown);
        Assert.Contains("0:59", shown);
        Assert.Contains("0:05", shown);
        // The last 0.5 s passes zero, so the timer stops at 0:00 and pausing turns off. The fail
        // panel comes two seconds later, with a score of 0.
        Run("wait 0.5");
        Assert.Equal("0:00", TextOf("Timer"));
        Assert.False(Get<Button>("PauseButton").interactable);
        Assert.False(Shown("Fail"));
        Run("wait 2");
        Assert.True(Shown("Fail"));
        Assert.Equal("0", TextOf("FailScore"));
    }

    [Fact]
    public void RunningOutOfBulletsWithTargetsLeftFailsASecondLater()
    {
        Play(1);
        // Ten bullet commands spend all ten bullets while all three targets still stand.
        Run(Enumerable.Repeat("send Popwindows Bullets", 10).ToArray());
        Assert.Equal("0", TextOf("BulletsLeft"));
        // The level is still playable 0.9 s after the last bullet. After a further 2.2 s pausing
        // is off and the fail panel shows.
        Run("wait 0.9");
        Assert.True(Get<Button>("PauseButton").interactable);
        Run("wait 0.2", "wait 2");
        Assert.False(Get<Button>("PauseButton").interactable);
        Assert.True(Shown("Fail"));
    }

    [Fact]
    public void HitsOrObjectivePointsWinOnceWithFiveHundredPoints()
    {
        Play(1);
        // Each Destroy removes one of the three targets, so two leave 1.
        Run("send Popwindows Destroy", "send Popwindows Destroy");
        Assert.Equal("1", TextOf("TargetsLeft"));
        // The third Destroy scores 500 at once, but the success panel is not shown until about two
        // seconds later. A further LevelUp does not raise the total above 500.
        Run("send Popwindows Destroy", "wait 1.9");
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerScore"));
        Assert.False(Shown("Success"));
        Run("wait 0.2", "send Popwindows LevelUp");
        Assert.True(Shown("Success"));
        Assert.Equal("500", TextOf("TotalScore"));

        // After a restart the objective path wins instead of hits. Right after the first LevelUp
        // the saved score is still 500. After a second LevelUp and 2.1 s, the total reads 1000,
        // adding to the 500 kept from the first win.
        Run("send Popwindows restart", "wait 0.1", "send Objectives LevelUp");
        Assert.Equal(500, PlayerPrefs.GetInt("PlayerScore"));
        Run("send Objectives LevelUp", "wait 2.1");
        Assert.True(Shown("Success"));
        Assert.Equal("1000", TextOf("TotalScore"));
    }

    [Fact]
    public void NextUnlocksTheNextLevelSavesStarsAndOpensLevelSelect()
    {
        Play(1);
        // Clearing all three targets wins level 1. Next then unlocks level 2, makes it current and
        // returns to level select.
        Run("send Popwindows Destroy", "send Popwindows Destroy", "send Popwindows Destroy", "wait 2.1");
        Run("send Popwindows next", "wait 0.1");
        Assert.Equal("LevelSelect", Scene);
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentLevel"));
        Assert.False(Shown(Icon(2).LockIcon));

        // A fresh start reads the progress back: level 2 (index 1) is unlocked and level 1 has
        // three stars.
        Program.Start(data);
        ToLevelSelect();
        Assert.True(LevelManger.ins.Levels[1]);
        Assert.Equal(3, LevelManger.ins.Stars[0]);

        UnlockAll();
        Play(2);
        // Level 2 needs four Destroy commands to win, and its three stars land in index 1.
        Run(Enumerable.Repeat("send Popwindows Destroy", 4).ToArray());
        Run("wait 2.1", "send Popwindows next", "wait 0.1");
        Assert.Equal(3, LevelManger.ins.Stars[1]);
    }

    [Fact]
    public void PauseStopsTheCountdownUntilResumeAndRestartBackAndRateWork()
    {
        Play(1);
        // The pause panel appears only after a delay: it is hidden at 1 s and shown at 2.1 s, and
        // the timer stays frozen throughout.
        Run("send Popwindows Pause", "wait 1");
        var paused = TextOf("Timer");
        Assert.False(Shown("Pause"));
        Run("wait 1.1");
        Assert.Equal(paused, TextOf("Timer"));
        Assert.True(Shown("Pause"));
        // Resume restarts the countdown and hides the panel.
        Run("send Popwindows resume", "wait 1.1");
        Assert.NotEqual(paused, TextOf("Timer"));
        Assert.False(Shown("Pause"));

        // Restart resets the timer to 1:00. Destroy commands sent after Pause still count towards
        // the win.
        Run("send Popwindows restart", "wait 0.1");
        Assert.Equal("1:00", TextOf("Timer"));
        Run("send Popwindows Pause", "send Popwindows Destroy", "send Popwindows Destroy", "send Popwindows Destroy", "wait 2.1");
        Assert.True(Shown("Success"));
        // Rate prints the store page it opens, and Back leads to the main menu.
        Assert.StartsWith("OpenURL https://play.google.com/store/apps/details?id=", Run("send Popwindows Rate"));
        Run("send Popwindows back", "wait 0.1");
        Assert.Equal("MainMenu", Scene);
    }
}

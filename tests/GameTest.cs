using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game afresh, as the example does, with its own save folder.
public abstract class GameTest
{
    protected readonly string data = Directory.CreateTempSubdirectory().FullName;

    protected GameTest() => Program.Start(data);

    protected static string Output(Action act)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { act(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    // The example's typed commands; returns what they print.
    protected static string Run(params string[] lines) => Output(() => Array.ForEach(lines, Program.Command));

    // A scene of the test's own, loaded in the place of the current one.
    protected static void Load(Action build)
    {
        Host.AddScene("Test", build);
        SceneManager.LoadScene("Test");
        Host.Frame(Program.Step);
    }

    protected static string Scene => SceneManager.GetActiveScene().name;
    protected static bool Shown(string name) => Host.Find(name) != null;
    protected static bool Shown(GameObject go) => Host.Active().Contains(go);
    protected static T Get<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static string TextOf(string name) => Get<Text>(name).text;
    protected static Levels Icon(int level) => Get<Levels>(level.ToString());

    protected static void ToLevelSelect() => Run("send MainMenu play LevelSelect", "wait 0.1");

    // Unlocks every level with Completed, one level a start, so the last level ends as the current one.
    protected void UnlockAll()
    {
        for (int level = 1; level <= 6; level++)
        {
            Program.Start(data);
            ToLevelSelect();
            if (level < 6) Run("send LevelManger Completed 1", "wait 0.1");
        }
    }

    // Into a level as a player goes: its icon on level select, then the loading screen.
    protected static void Play(int level)
    {
        ToLevelSelect();
        Run($"send {level} Play", "wait 1.2");
    }
}

// The host's part in Unity's place: builds the game's four scenes (MainMenu, LevelSelect, Loading and
// City, in build order) with blank sprites and clips, and takes typed commands.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Length in seconds of one simulated frame. A key press lasts one such frame, a wait runs in
    /// steps of it, and Start runs its first frame with it.
    /// </summary>
    public const float Step = 0.1f;
    const string Usage = "usage: send OBJECT METHOD [ARG] | key KEY | wait SECONDS | show";

    // The first argument is the folder that keeps the saved progress; without one, a new folder.
    public static void Main(string[] args)
    {
        Start(args.Length > 0 ? args[0] : Directory.CreateTempSubdirectory().FullName);
        // The loop ends at end of input or once Application.Quit has set Host.Quitted, so a
        // command that quits also stops the reading.
        string line;
        while (!Host.Quitted && (line = Console.ReadLine()) != null) Command(line);
    }

    public static void Start(string dataPath)
    {
        // Reset must come first because it clears the scene list and sets
        // Application.persistentDataPath; scenes added before it would be lost.
        Host.Reset(dataPath);
        // This is built before any frame, while Host.live is false, so the GameObject constructor
        // marks it and its children as an asset. It is not in the scene's object list and gets no
        // messages until Instantiate copies it.
        var icon = Icon();
        // Each builder runs only when a frame loads its scene, with Host.building set so that no
        // Awake is sent until every object of the scene exists. The order of the AddScene calls
        // gives the build indexes 0 to 3.
        Host.AddScene("MainMenu", () =>
        {
            var menu = new GameObject("MainMenu").AddComponent<MainMenu>();
            menu.MainPanel = new GameObject("MainPanel");
            menu.Rate = new GameObject("Rate");
            menu.Exit = new GameObject("Exit");
            var volume = new GameObject("Volume");
            volume.AddComponent<Image>();
            menu.volumeBtn = volume.AddComponent<Button>();
            menu.sp = new[] { new Sprite { name = "sound on" }, new Sprite { name = "sound off" } };
            var music = new GameObject("Music");
            music.AddComponent<AudioSource>();
            music.AddComponent<MusicManger>().clips = new[] { new AudioClip { name = "menu" }, new AudioClip { name = "city" } };
        });
        Host.AddScene("LevelSelect", () =>
        {
            var first = new GameObject("Row1");
            var second = new GameObject("Row2");
            var manger = new GameObject("LevelManger").AddComponent<LevelManger>();
            manger.TotalLevels = 6;
            manger.zigzag = true;
            manger.parentFirst = first.transform;
            manger.parentSecond = second.transform;
            manger.fileName = "/levels.dat";
            manger.iconSize = Vector3.one;
            manger.IconPrefab = icon;
        });
        Host.AddScene("Loading", () => new GameObject("Loading").AddComponent<Loading>());
        Host.AddScene("City", () =>
        {
            var manager = new GameObject("LevelManager").AddComponent<LevelManager>();
            // Each of the four arrays holds three entries, one per level object.
            manager.levels = new[] { Child(null, "Level 1", false), Child(null, "Level 2", false), Child(null, "Level 3", false) };
            manager.Time = new float[] { 60, 90, 120 };
            manager.ammo = new[] { 10, 12, 15 };
            manager.Targets = new[] { 3, 4, 5 };
            manager.timetxt = Text(null, "Time");
            manager.Bulletstxt = Text(null, "Bullets");
            manager.targettxt = Text(null, "Targets");
            var pop = new GameObject("Popwindows").AddComponent<Popwindows>();
            pop.success = Child(null, "Success", false);
            pop.fail = Child(null, "Fail", false);
            pop.pause = Child(null, "Pause", false);
            pop.nativePnl = Child(null, "NativePanel", false);
            pop.Cash = Text(null, "Cash");
            pop.timerTxt = Text(null, "Timer");
            // It is parented under the hidden Fail panel, so it stays inactive in the hierarchy,
            // and out of reach of send and show, until that panel is shown. TotalScore sits the
            // same way under Success.
            pop.failScore = Text(pop.fail, "FailScore");
            pop.TotalScore = Text(pop.success, "TotalScore");
            pop.Bulletstxt = Text(null, "BulletsLeft");
            pop.targettxt = Text(null, "TargetsLeft");
            pop.pausebtn = new GameObject("PauseButton").AddComponent<Button>();
            pop.manger = manager;
            new GameObject("Objectives").AddComponent<Level>().totalPoints = 2;
            new GameObject("Ad").AddComponent<NativeAdScene>();
        });
        // This only records the request in Host.next. The frame below builds MainMenu, sends Awake
        // and OnEnable, and then Start and Update.
        SceneManager.LoadScene("MainMenu");
        Host.Frame(Step);
        AndroidPermissionsUsage.Instance.InitiatePermissionsUsage();
    }

    // The level icon, a prefab outside the scenes: a button that is not interactable, with its
    // number and three stars and the current-level marker hidden, and its lock shown.
    static GameObject Icon()
    {
        var icon = new GameObject("Icon");
        icon.AddComponent<Image>();
        var levels = icon.AddComponent<Levels>();
        levels.btn = icon.AddComponent<Button>();
        // Command refuses any send to an object whose Button is not interactable.
        levels.btn.interactable = false;
        levels.LevelNo = Text(icon, "Number");
        levels.LevelNo.gameObject.SetActive(false);
        // All three share the name Star, so a send by name reaches only the first active one.
        levels.Stars = new[] { Child(icon, "Star", false), Child(icon, "Star", false), Child(icon, "Star", false) };
        levels.CurrentLevel = Child(icon, "Current", false);
        levels.LockIcon = Child(icon, "Lock", true);
        return icon;
    }

    static GameObject Child(GameObject parent, string name, bool shown)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        // Parenting comes before SetActive, so a hidden child is off from the start; a null parent
        // leaves a root object.
        go.SetActive(shown);
        return go;
    }

    static Text Text(GameObject parent, string name) => Child(parent, name, true).AddComponent<Text>();

    /// <summary>
    /// Each line is one command. For wait, t starts at one Step and runs while it is under seconds
    /// plus half a Step, so wait 1 runs 10 frames and wait 0.05 or less runs none.
    /// </summary>
    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Three words send a message with no argument. A fourth word is passed as a string, which
        // the message call converts to the method's parameter type, so a trailing 2 can reach a
        // method taking an int.
        if (words.Length is 3 or 4 && words[0] == "send")
        {
            // Only objects active in the hierarchy are searched and the first match by name wins,
            // so hidden objects cannot be reached.
            var target = Host.Find(words[1]);
            var button = target?.GetComponent<Button>();
            if (target == null) Console.WriteLine("no active object " + words[1]);
            else if (button != null && !button.interactable) Console.WriteLine(words[1] + " is not interactable");
            else if (!Host.Send(target, words[2], words.Length == 4 ? words[3] : null)) Console.WriteLine(words[1] + " has no " + words[2]);
        }
        else if (words.Length == 2 && words[0] == "key" && Enum.TryParse(words[1], out KeyCode key))
            Host.Press(key, Step);
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
            for (float t = Step; t < seconds + Step / 2; t += Step) Host.Frame(Step);
        else if (words.Length == 1 && words[0] == "show")
        {
            Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
            // Every object active in the hierarchy is listed in creation order, each with the path
            // of its parents.
            foreach (var go in Host.Active())
            {
                var text = go.GetComponent<Text>();
                var button = go.GetComponent<Button>();
                Console.WriteLine("  " + Host.Path(go) + (text != null ? ": " + text.text : "")
                    + (button != null && !button.interactable ? " (not interactable)" : ""));
            }
        }
        else Console.WriteLine(Usage);
    }
}

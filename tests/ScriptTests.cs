/*
 * Tests single game scripts in scenes built by hand: saving and reading level progress, trigger
 * events, the help-text toggle, container width, debris, and the storage permission request. Each
 * scene is built inside Load, so its objects exist and have started before the checks run. Timed
 * effects are reached with waits placed just before and just after the expected moment.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using AdvancedShooterKit;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class ScriptTests : GameTest
{
    /// <summary>
    /// A serializable type that is not progress data. Its deserialization callback sets made, which
    /// shows whether a saved file of this type was ever read back into an object.
    /// </summary>
    [Serializable]
    class Gadget
    {
        internal static bool made;
        [OnDeserialized] void Made(StreamingContext context) => made = true;
    }

    [Fact]
    public void ProgressIsSavedOnFirstStartReadBackLaterAndAFileOfAnotherTypeIsRefused()
    {
        // On a first start, six levels load with only level 1 unlocked. After level 3 is unlocked
        // and saved, a fresh start reads it back and makes 3 the current level.
        ToLevelSelect();
        Assert.Equal(new[] { true, false, false, false, false, false }, LevelManger.ins.Levels);
        LevelManger.ins.Levels[2] = true;
        LevelManger.ins.Save();

        Program.Start(data);
        ToLevelSelect();
        Assert.True(LevelManger.ins.Levels[2]);
        Assert.Equal(3, LevelManger.ins.currentLevel);

        // levels.dat is overwritten with a Gadget. The next start must not deserialize it, so made
        // stays false, and progress falls back to the first-run state.
        using (var file = File.Create(data + "/levels.dat")) new BinaryFormatter().Serialize(file, new Gadget());
        Program.Start(data);
        ToLevelSelect();
        Assert.False(Gadget.made);
        Assert.Equal(new[] { true, false, false, false, false, false }, LevelManger.ins.Levels);
    }

    [Fact]
    public void TriggerEventsFireForTheirVisitorAndRemoveTheComponent()
    {
        var log = new List<string>();
        Collider player = null, horse = null, ai = null;
        Load(() =>
        {
            // Four MyEvents objects each log every event they fire, tagged with their own name.
            foreach (var name in new[] { "ForPlayer", "ForHorse", "ForAI", "ForDestroy" })
            {
                var events = new GameObject(name).AddComponent<MyEvents>();
                foreach (var field in typeof(MyEvents).GetFields())
                    ((UnityEvent)field.GetValue(events)).AddListener(() => log.Add(name + " " + field.Name));
            }
            player = new GameObject("Player").AddComponent<Collider>();
            horse = new GameObject("Mount") { tag = "Horse" }.AddComponent<Collider>();
            ai = new GameObject("AI").AddComponent<Collider>();
        });
        // All four fire on_Enable when the scene starts.
        Assert.Equal(4, log.Count(line => line.EndsWith(" on_Enable")));

        // Each object gets its matching visitor: a Player, an object tagged Horse, and an AI. The
        // fourth object is sent Destroy.
        Host.Send(Host.Find("ForPlayer"), "OnTriggerEnter", player);
        Host.Send(Host.Find("ForHorse"), "OnTriggerEnter", horse);
        Host.Send(Host.Find("ForAI"), "OnTriggerEnter", ai);
        Host.Send(Host.Find("ForDestroy"), "Destroy");
        Host.Frame(Program.Step);

        // Each enter event fires only for its own visitor. After one frame, all four objects have
        // fired on_Disable and lost their component.
        Assert.Equal(new[] { "ForPlayer player_Enter", "ForHorse horse_Enter", "ForAI ai_Enter" }, log.Where(line => line.EndsWith("_Enter")));
        foreach (var name in new[] { "ForPlayer", "ForHorse", "ForAI", "ForDestroy" })
        {
            Assert.Contains(name + " on_Disable", log);
            Assert.Null(Get<MyEvents>(name));
        }
    }

    [Fact]
    public void HelpTextIsHiddenAtStartAndF1TogglesIt()
    {
        Text help = null;
        // ControlsHelper hides the text when the scene starts, and each F1 press flips it.
        Load(() =>
        {
            help = new GameObject("Help").AddComponent<Text>();
            help.gameObject.AddComponent<ControlsHelper>();
        });
        Assert.False(help.enabled);
        Run("key F1");
        Assert.True(help.enabled);
        Run("key F1");
        Assert.False(help.enabled);
    }

    [Fact]
    public void ContainerTakesChildWidthPlus200ASecondAfterStart()
    {
        RectTransform container = null;
        Load(() =>
        {
            var child = new GameObject("Child").GetComponent<RectTransform>();
            child.sizeDelta = new Vector2(1000, 40);
            container = new GameObject("Container").GetComponent<RectTransform>();
            container.sizeDelta = new Vector2(10, 80);
            container.gameObject.AddComponent<ContainerWiddth>().Child = child;
        });
        // At 0.8 s the width is unchanged. By 1.2 s it is the child's 1000 plus 200, and the
        // height stays at 80.
        Run("wait 0.8");
        Assert.Equal(10, container.sizeDelta.x);
        Run("wait 0.4");
        Assert.Equal((1200f, 80f), (container.sizeDelta.x, container.sizeDelta.y));
    }

    [Fact]
    public void DebrisMovesToTheCachePlaysItsSoundPushesLoosePiecesAndGoesAway()
    {
        var sound = new AudioClip();
        Debris debris = null;
        Rigidbody light = null, heavy = null, still = null;
        // Makes a piece under the debris at the given x, with a collider and a body of the given
        // mass and kinematic flag.
        Rigidbody Piece(float x, float mass, bool kinematic)
        {
            var go = new GameObject("Piece");
            go.transform.SetParent(debris.transform);
            go.transform.position = new Vector3(x, 0, 0);
            go.AddComponent<Collider>();
            var body = go.AddComponent<Rigidbody>();
            (body.mass, body.isKinematic) = (mass, kinematic);
            return body;
        }
        Load(() =>
        {
            debris = new GameObject("Debris").AddComponent<Debris>();
            debris.crashSound = sound;
            (light, heavy, still) = (Piece(1, 1, false), Piece(-1, 4, false), Piece(1, 1, true));
        });

        // On start the debris moves under LevelCache and adds one AudioSource holding the crash
        // sound. It pushes the loose pieces apart: the light piece at x=1 moves faster than the
        // heavy one at x=-1, which moves the opposite way. The kinematic piece stays still.
        Assert.Equal("LevelCache/Debris", Host.Path(debris.gameObject));
        Assert.Same(sound, debris.GetComponentsInChildren<AudioSource>().Single().clip);
        Assert.True(light.velocity.x > -heavy.velocity.x && -heavy.velocity.x > 0);
        Assert.Equal(Vector3.zero, still.velocity);

        // After 7.1 s every collider is off but the debris remains. By 7.9 s it is gone.
        Run("wait 7.1");
        Assert.All(debris.GetComponentsInChildren<Collider>(), col => Assert.False(col.enabled));
        Assert.True(Shown("Debris"));
        Run("wait 0.8");
        Assert.False(Shown("Debris"));
    }

    [Fact]
    public void StoragePermissionIsAskedOnlyOnAndroidUntilGranted()
    {
        // Off Android nothing prints. On Android, "permissions granted" prints twice, and a later
        // call prints nothing.
        var usage = AndroidPermissionsUsage.Instance;
        Assert.Equal("", Output(usage.InitiatePermissionsUsage));
        Host.Platform(RuntimePlatform.Android);
        Assert.Equal(2, Output(usage.InitiatePermissionsUsage).Split("permissions granted").Length - 1);
        Assert.Equal("", Output(usage.InitiatePermissionsUsage));
    }
}

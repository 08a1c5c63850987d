// Stand-in for the Unity engine (UnityEngine): its player loop, which sends the scripts' messages and
// runs deferred Destroy, Invoke, coroutines and scene loads, and the few host-side calls through which
// the example program and the tests take the engine's place.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AdvancedShooterKit;

namespace UnityEngine
{
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Timer> timers = new List<Timer>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static bool live, building;
        internal static int? next;
        internal static int active;
        static List<Object> doomed = new List<Object>();
        public static bool Quitted { get; internal set; }

        // Invoke, a coroutine's wait or a delayed Destroy: fire runs when time has passed and returns
        // the next wait, or null when it is done.
        internal class Timer
        {
            public MonoBehaviour owner;
            public float time;
            public Func<float?> fire;
        }

        internal static void Destroy(Object obj, float time)
        {
            if (time > 0) timers.Add(new Timer { time = time, fire = () => { doomed.Add(obj); return null; } });
            else doomed.Add(obj);
        }

        // Registers a scene of the build, in build order.
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        public static void Frame(float seconds)
        {
            live = true;
            if (next is int index)
            {
                next = null;
                foreach (var g in objects.Where(g => !Root(g).keep).ToArray()) Kill(g);
                active = index;
                building = true;
                scenes[index].build();
                building = false;
                foreach (var g in objects.ToArray()) g.Refresh(false);
            }
            Time.deltaTime = seconds * Time.timeScale;
            foreach (var t in timers.ToArray())
            {
                if (t.owner is object && !(t.owner && t.owner.gameObject.activeInHierarchy)) timers.Remove(t);
                else if ((t.time -= Time.deltaTime) <= 1e-4f)
                {
                    if (t.fire() is float wait) t.time = wait;
                    else timers.Remove(t);
                }
            }
            foreach (var m in Scripts().Where(m => !m.started))
            {
                m.started = true;
                m.Send("Start");
            }
            foreach (var m in Scripts().Where(m => m.started)) m.Send("Update");
            foreach (var o in doomed.ToArray()) Kill(o);
            doomed.Clear();
            live = false;
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(m => m.on);

        static GameObject Root(GameObject g) => g.transform.parent is null ? g : Root(g.transform.parent.gameObject);

        static void Kill(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                foreach (var x in g.Tree().ToArray())
                {
                    x.destroyed = true;
                    objects.Remove(x);
                    x.Refresh(false);
                    x.components.ForEach(c => c.destroyed = true);
                }
                g.transform.parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                c.destroyed = true;
                c.gameObject.Refresh(false);
                c.gameObject.components.Remove(c);
            }
        }

        // A key held down for one frame.
        public static void Press(KeyCode key, float seconds)
        {
            keys.Add(key);
            Frame(seconds);
            keys.Clear();
        }

        // Unity's GameObject.SendMessage: what a button's click, an animation event or the physics do.
        // False when no script of the object has the method.
        public static bool Send(GameObject target, string method, object arg = null)
        {
            live = true;
            bool found = false;
            foreach (var m in target.components.OfType<MonoBehaviour>().ToArray()) found |= m.Send(method, arg);
            live = false;
            return found;
        }

        public static IEnumerable<GameObject> Active() => objects.Where(g => g.activeInHierarchy);
        public static GameObject Find(string name) => Active().FirstOrDefault(g => g.name == name);
        public static string Path(GameObject g) => g.transform.parent is null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
        public static void Platform(RuntimePlatform platform) => Application.platform = platform;

        // Clears all state, as a fresh start of the player with its data in dataPath.
        public static void Reset(string dataPath)
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            timers.Clear();
            doomed.Clear();
            keys.Clear();
            scenes.Clear();
            next = null;
            Quitted = false;
            PlayerPrefs.ints.Clear();
            AmmoBackpack.counts.Clear();
            AndroidPermissionsManager.granted.Clear();
            Time.timeScale = 1;
            AudioListener.volume = 1;
            Screen.orientation = default;
            Application.platform = default;
            Directory.CreateDirectory(Application.persistentDataPath = dataPath);
        }
    }
}

// Stand-in for the Unity engine (UnityEngine): a plain replacement for its object model, Object,
// GameObject, Component, Behaviour, MonoBehaviour, Transform and RectTransform, with the members that
// src/ calls. Messages, the frame loop and the host-side calls are in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        // As in Unity, a destroyed object counts as null.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object obj) => Host.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Host.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).keep = true;

        // Copies the object with its children and components; references into the original point at
        // the copy's own parts.
        public static GameObject Instantiate(GameObject original)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var copy = Copy(original, map);
            foreach (var pair in map)
            {
                if (pair.Value is Transform t)
                    t.children = ((Transform)pair.Key).children.Select(c => (Transform)map[c]).ToList();
                else if (pair.Value is Component c)
                    for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
                        foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                            f.SetValue(c, Remap(f.GetValue(c), map));
            }
            copy.transform.parent = null;
            copy.Refresh(true);
            return copy;
        }

        static GameObject Copy(GameObject g, Dictionary<object, object> map)
        {
            var copy = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
            copy.components.Clear();
            map[g] = copy;
            foreach (var c in g.components)
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                if (k is MonoBehaviour m) m.awoken = m.on = m.started = false;
                copy.components.Add(k);
                map[c] = k;
            }
            copy.transform = (Transform)map[g.transform];
            foreach (var child in g.transform.children)
                Copy(child.gameObject, map).transform.parent = copy.transform;
            return copy;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v is Array a)
            {
                a = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            return v != null && map.TryGetValue(v, out var m) ? m : v;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true, keep, asset;

        // One made outside a scene's build and the frames is an asset, like a prefab: it gets no
        // messages until it is instantiated.
        public GameObject(string name = "GameObject")
        {
            this.name = name;
            asset = !Host.live;
            if (!asset) Host.objects.Add(this);
            // Every object gets a RectTransform, so UI code finds one wherever it looks.
            transform = new RectTransform { gameObject = this };
            components.Add(transform);
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh(true);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            // Unity's serializer leaves no public array, string or [Serializable] field null.
            foreach (var f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
                if (f.GetValue(c) == null && (f.FieldType.IsArray || f.FieldType.IsDefined(typeof(SerializableAttribute), false)))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0)
                        : f.FieldType == typeof(string) ? "" : Activator.CreateInstance(f.FieldType));
            components.Add(c);
            Refresh(false);
            return c;
        }

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(t => t.gameObject.Tree()).Prepend(this);

        // Sends Awake once when the object first stands active in a scene, and OnEnable or OnDisable
        // whenever a script's active-and-enabled state changes.
        internal void Refresh(bool deep)
        {
            bool active = !asset && !destroyed && !Host.building && activeInHierarchy;
            foreach (var m in components.OfType<MonoBehaviour>().ToArray())
            {
                if (active && !m.awoken) { m.awoken = true; m.Send("Awake"); }
                bool on = active && m.enabled && !m.destroyed;
                if (on != m.on) { m.on = on; m.Send(on ? "OnEnable" : "OnDisable"); }
            }
            if (deep)
                foreach (var child in transform.children.ToArray()) child.gameObject.Refresh(true);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() =>
            gameObject.Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set { _enabled = value; gameObject.Refresh(false); } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, on, started;

        public static void print(object message) => Console.WriteLine(message);
        public void Invoke(string methodName, float time) =>
            Host.timers.Add(new Host.Timer { owner = this, time = time, fire = () => { Send(methodName); return null; } });

        // Runs the iterator at once up to its first yield; the frames resume it after a frame, or
        // after the seconds of a WaitForSeconds.
        public void StartCoroutine(IEnumerator routine)
        {
            float? Step() => routine.MoveNext() ? (routine.Current as WaitForSeconds)?.seconds ?? 0 : null;
            if (Step() is float wait) Host.timers.Add(new Host.Timer { owner = this, time = wait, fire = Step });
        }

        // Calls the named method, public or private, as Unity's messages do; a string argument is
        // converted to the parameter's type. An exception is printed and the game goes on.
        internal bool Send(string method, object arg = null)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var m = type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
                if (m == null) continue;
                var p = m.GetParameters();
                if (arg is string s && p[0].ParameterType != typeof(string))
                    arg = Convert.ChangeType(s, p[0].ParameterType, CultureInfo.InvariantCulture);
                try { m.Invoke(this, arg == null ? null : new[] { arg }); }
                catch (TargetInvocationException e) { Console.WriteLine(e.InnerException); }
                return true;
            }
            return false;
        }
    }

    public class Transform : Component
    {
        internal Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = Vector3.one;
        public Vector3 position;

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
            gameObject.Refresh(true);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Rect rect => new Rect { width = sizeDelta.x, height = sizeDelta.y };
    }
}

// Stand-in for the Unity engine (UnityEngine): plain replacements for its value types, its static
// services, audio, sprites, physics and attributes, with the members that src/ calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        internal float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
    }

    public struct Rect
    {
        public float width, height;
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static float value => (float)random.NextDouble();
        public static Quaternion rotation
        {
            get
            {
                var q = new Quaternion { x = value - 0.5f, y = value - 0.5f, z = value - 0.5f, w = value - 0.5f };
                float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
                return new Quaternion { x = q.x / n, y = q.y / n, z = q.z / n, w = q.w / n };
            }
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }
        public static RuntimePlatform platform { get; internal set; }
        /// <summary>
        /// This prints the address instead of opening it as Unity does.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
        public static void Quit()
        {
            // Unlike Unity, nothing ends here: the message is printed and Host.Quitted is set, and
            // it is the host's loop that stops reading commands.
            Console.WriteLine("Quit");
            Host.Quitted = true;
        }
        public static void LoadLevel(string name) => SceneManagement.SceneManager.LoadScene(name);
    }

    public enum ScreenOrientation { Portrait, Landscape }

    public static class Screen
    {
        public static ScreenOrientation orientation;
    }

    // Keeps ints by key for the run.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public enum KeyCode { Escape, F1 }

    // A key that the host presses is down, and released, for that one frame.
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Host.keys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Host.keys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class AudioClip : Object { }

    public class Sprite : Object { }

    // There is no sound: Play only stands for playing the clip.
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public void Play() { }
    }

    public enum ForceMode { Impulse }

    public class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public Vector3 velocity, angularVelocity;
        public float angularDrag, mass = 1;
        public Quaternion inertiaTensorRotation;

        // An impulse of force / mass away from the position, lifted by upwardsModifier; nothing beyond
        // radius.
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier, ForceMode mode)
        {
            var away = transform.position - explosionPosition;
            if (away.magnitude > explosionRadius) return;
            away.y += upwardsModifier;
            // In Unity the force falls off with distance from the centre and depends on mode. Here
            // mode is ignored and the full amount applies anywhere within radius, along the lifted
            // offset scaled to length one, so force 10 on mass 2 adds a vector of length 5 to
            // velocity.
            velocity = velocity + away * (explosionForce / mass / away.magnitude);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class HideInInspector : Attribute { }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }
}

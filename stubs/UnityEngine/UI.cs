// Stand-in for the Unity engine's UnityEngine.UI, UnityEngine.SceneManagement, UnityEngine.Events and
// UnityEngine.Advertisements: plain replacements with the members that src/ calls.
using System;
using UnityEngine.SceneManagement;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    // A load takes effect at the next frame; the last request of a frame wins.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            int index = Host.scenes.FindIndex(s => s.name == sceneName);
            if (index < 0) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
            Host.next = index;
        }

        public static void LoadScene(int sceneBuildIndex) => Host.next = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { name = Host.scenes[Host.active].name, buildIndex = Host.active };
    }
}

namespace UnityEngine.Events
{
    // The listeners stand for the calls that the editor wires to the event.
    [Serializable]
    public class UnityEvent
    {
        event Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.Advertisements
{
}

// Stand-in for the AdvancedShooterKit plug-in: small working replacements for Utils.LevelCache,
// Utils.Audio and AmmoBackpack, with the members that src/ calls.
using System.Collections.Generic;
using UnityEngine;

namespace AdvancedShooterKit.Utils
{
    public static class LevelCache
    {
        static GameObject cache;

        // Parents the transform under the scene's one cache object.
        public static Transform MoveToCache(Transform transform)
        {
            if (!cache) cache = new GameObject("LevelCache");
            transform.SetParent(cache.transform);
            return transform;
        }
    }

    public static class Audio
    {
        // A new object at the point whose AudioSource plays the clip.
        public static Transform PlayClipAtPoint(AudioClip clip, Vector3 position)
        {
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip;
            source.Play();
            return go.transform;
        }
    }
}

namespace AdvancedShooterKit
{
    public static class AmmoBackpack
    {
        internal static Dictionary<int, int> counts = new Dictionary<int, int>();

        // Moves amount into the count of that ammo; amount ends 0.
        public static void AddAmmo(int ammoIndex, ref int amount)
        {
            counts.TryGetValue(ammoIndex, out int count);
            counts[ammoIndex] = count + amount;
            amount = 0;
        }
    }
}

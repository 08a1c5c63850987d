/*
 * On enable, moves the object under the level cache, plays the crash sound parented to it and
 * throws every non-kinematic rigidbody found through its child colliders outward with an explosion
 * impulse. A coroutine then waits lifetime seconds, turns those colliders off and destroys the
 * object 0.75 seconds later.
 */
using UnityEngine;
using System.Collections;
using AdvancedShooterKit.Utils;

namespace AdvancedShooterKit
{
    public class Debris : MonoBehaviour
    {
        public AudioClip crashSound;
        [Range(2, 10)]
        public float lifetime = 7;
        [Range(1, 5)]
        public float radius = 4;
        [Range(0.1f, 5)]
        public float force = 2;
        [Range(2, 35)]
        public float upwards = 5;

        void OnEnable()
        {
            Transform thisTransform = LevelCache.MoveToCache(transform); //Set debris to level cache so the scene doesn't become cluttered

            // Play Sound
            Audio.PlayClipAtPoint(crashSound, thisTransform.position).SetParent(thisTransform);

            // Collect Colliders
            Collider[] tmpColliders = base.GetComponentsInChildren<Collider>();

            // Physics
            foreach (Collider col in tmpColliders)
            {
                Rigidbody rb = col.attachedRigidbody;
                if (rb != null && !rb.isKinematic)
                {
                    // One random value in 0 to 1 sets both spin and angular drag, so each piece
                    // tumbles differently.
                    float value = Random.value;
                    rb.velocity = Vector3.zero;
                    rb.angularVelocity = Vector3.one * value;
                    rb.angularDrag = value;
                    rb.inertiaTensorRotation = Random.rotation;
                    // Mass is floored at 1, so parts lighter than that are not pushed harder than
                    // a 1-mass part: force 2 with mass 4 gives an impulse of 0.875, and with mass
                    // 0.5 gives 3.5. Upwards is divided by 15, so the default 5 lifts by about
                    // 0.33.
                    rb.AddExplosionForce(force * 1.75f / (rb.mass > 1 ? rb.mass : 1), thisTransform.position, radius, upwards / 15, ForceMode.Impulse);
                }
            }

            StartCoroutine(RemoveDebris(tmpColliders));
        }

        IEnumerator RemoveDebris(Collider[] tmpColliders)
        {
            float elapsed = 0;
            while (elapsed < lifetime)
            {
                // Time.deltaTime is scaled, so while timeScale is 0 the countdown stops and
                // removal waits.
                elapsed += Time.deltaTime;
                yield return null;
            }
            // With their colliders off, the pieces stop colliding for the final 0.75 seconds
            // before removal.
            foreach (Collider col in tmpColliders)
                col.enabled = false;

            Destroy(gameObject, 0.75f);
        }
    }
}

/*
 * Keeps one audio player alive across scenes and picks the track for the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MusicManger : MonoBehaviour
{
    public static MusicManger ins;
    AudioSource audio;
    public AudioClip[] clips;
    public string[] names;
    void Awake()
    {
        if (ins == null)
        {
            ins = this;
        }

        else
        {
            // Duplicates destroy themselves and return before reading the AudioSource.
            Destroy(this.gameObject);
            return;
        }
       
       
            DontDestroyOnLoad(this.gameObject);

        



        audio =this.gameObject.GetComponent<AudioSource>();
    }

    public void Music()
    {
        // The City scene plays clips[1] and every other scene plays clips[0], so clips needs at
        // least two entries.
        if (SceneManager.GetActiveScene().name == "City")
        {
            audio.clip = clips[1];
            audio.Play();
        }
        else
        {
            audio.clip = clips[0];
            audio.Play();
        }
    }
}

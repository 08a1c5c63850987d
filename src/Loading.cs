/*
 * Waits one second, then loads the scene that follows this one in the build order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    int nextSceneIndex;
    void OnGUI()
    {
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(wait());
        // Set right after the coroutine starts, well before the one-second wait ends; build index
        // 2 leads to index 3.
        nextSceneIndex = SceneManager.GetActiveScene().buildIndex;
        nextSceneIndex++;
    }

   IEnumerator wait()
    {
         yield return new WaitForSeconds(1.0f);
        SceneManager.LoadScene(nextSceneIndex);
    }
}

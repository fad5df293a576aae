/*
 * Loads a scene after a delay: it creates a new GameObject whose coroutine waits the given seconds
 * and then calls SceneManager.LoadScene, and that object goes away with the old scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour
{
    public static void Create(string sceneName, float delay)
    {
        Loading loading = new GameObject("Loading").AddComponent<Loading>();
        loading.StartCoroutine(loading.Load(sceneName, delay));
    }

    IEnumerator Load(string sceneName, float delay)
    {
        yield return new WaitForSeconds(delay);
        SceneManager.LoadScene(sceneName);
    }
}

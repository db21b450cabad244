using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the loading-screen scene, then sceneToLoad, in sequence from one coroutine.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    public string sceneToLoad;
    public string loadingScreenSceneName = "LoadingScreen";

    public void LoadScene()
    {
        StartCoroutine(LoadSceneAsync());
    }

    private System.Collections.IEnumerator LoadSceneAsync()
    {
        // This object must outlive its scene, which the loading screen replaces, to start the
        // second load.
        DontDestroyOnLoad(gameObject);
        AsyncOperation asyncLoadLoadingScreen = SceneManager.LoadSceneAsync(loadingScreenSceneName);

        while (!asyncLoadLoadingScreen.isDone)
        {
            yield return null;
        }

        AsyncOperation asyncLoadNextScene = SceneManager.LoadSceneAsync(sceneToLoad);
        asyncLoadNextScene.allowSceneActivation = false;

        // With activation off the load stops at 0.9 and isDone stays false until it is allowed.
        while (asyncLoadNextScene.progress < 0.9f)
        {
            yield return null;
        }

        asyncLoadNextScene.allowSceneActivation = true;
        // Its work is done; it would otherwise linger in every later scene.
        Destroy(gameObject);
    }
}

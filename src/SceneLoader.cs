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
        AsyncOperation asyncLoadLoadingScreen = SceneManager.LoadSceneAsync(loadingScreenSceneName);
        // With activation off, isDone stays false and the load stops near 90%, so this loop, and
        // the one below, never finish.
        asyncLoadLoadingScreen.allowSceneActivation = false;

        while (!asyncLoadLoadingScreen.isDone)
        {
            yield return null;
        }

        // When the first scene does activate it replaces this object's scene, which ends this
        // coroutine unless the object persists.
        AsyncOperation asyncLoadNextScene = SceneManager.LoadSceneAsync(sceneToLoad);
        asyncLoadNextScene.allowSceneActivation = false;

        while (!asyncLoadNextScene.isDone)
        {
            yield return null;
        }

        asyncLoadNextScene.allowSceneActivation = true;
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A single instance survives scene loads so music keeps playing between levels; later copies
/// destroy themselves.
/// </summary>
public class BackgroundMusicManager : MonoBehaviour
{
    // Singleton instance
    private static BackgroundMusicManager instance;

    // Audio clips
    [SerializeField] private AudioClip normalBackgroundMusic;
    [SerializeField] private AudioClip tutorialBackgroundMusic;

    // Audio source component
    private AudioSource audioSource;

    // Reference to the ThirdPersonController
    private ThirdPersonController thirdPersonController;

    // Reference to the last played music
    private AudioClip lastPlayedMusic;

    // Awake is called when the script instance is being loaded
    private void Awake()
    {
        // Ensure only one instance of the BackgroundMusicManager exists
        if (instance != null && instance != this)
        {
            // A duplicate must return before subscribing to sceneLoaded or touching the
            // AudioSource; its OnDestroy unsubscribes a handler it never added, which is harmless.
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);

        // Retrieve the AudioSource component
        audioSource = GetComponent<AudioSource>();

        // Subscribe to the sceneLoaded event
        SceneManager.sceneLoaded += OnSceneLoaded;

        // Play the normal background music
        PlayMusic(normalBackgroundMusic);
    }

    // PlayMusic is called to play the specified music clip
    public void PlayMusic(AudioClip musicClip)
    {
        // Restarts only when stopped or when the clip differs, so reloading a scene with the same
        // clip does not cut the track.
        if (!audioSource.isPlaying || lastPlayedMusic != musicClip)
        {
            audioSource.clip = musicClip;
            audioSource.Play();
            lastPlayedMusic = musicClip;
        }
    }

    // OnSceneLoaded is called when a scene is loaded
    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Check if the loaded scene is the main menu
        if (scene.name == "Menu")
        {
            // If the loaded scene is the main menu, stop playing the background music
            audioSource.Stop();
        }
        else
        {
            // Check if the last played music is not null
            if (lastPlayedMusic != null)
            {
                // If the last played music is not null, play it again
                PlayMusic(lastPlayedMusic);
            }
        }
    }

    // OnDestroy is called when the script instance is being destroyed
    private void OnDestroy()
    {
        // Unsubscribe from the sceneLoaded event
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }
}

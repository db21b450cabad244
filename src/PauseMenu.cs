using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseMenu : MonoBehaviour
{
    public GameObject pauseMenu;
    public bool isPaused;
    public ThirdPersonController playerController; 

    // Start is called before the first frame update
    void Start()
    {
        // Ensure the pause menu is disabled at the start of the game
        pauseMenu.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Check for the pause key press (e.g., Escape key)/
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (isPaused)
            {
                ResumeGame();
            }
            else
            {
                PauseGame();
            }
        }
    }

    /// <summary>
    /// Time.timeScale zero stops scaled time, so Update still runs and Escape can resume; canMove
    /// also blocks input-driven movement.
    /// </summary>
    public void PauseGame()
    {
        // Enable the pause menu
        pauseMenu.SetActive(true);
        // Pause the game
        Time.timeScale = 0f;
        isPaused = true;
        // Disable player movement
        playerController.canMove = false; 
    }

    public void ResumeGame()
    {
        // Disable the pause menu
        pauseMenu.SetActive(false);
        // Resume the game
        Time.timeScale = 1f;
        isPaused = false;
        // Enable player movement
        playerController.canMove = true; 
    }

    /// <summary>
    /// Time scale is restored before loading, otherwise the menu scene would start frozen.
    /// </summary>
    public void Quit()
    {
        // Time.timeScale persists across scene loads.
        Time.timeScale = 1f;
        SceneManager.LoadScene("Menu");
    }
}

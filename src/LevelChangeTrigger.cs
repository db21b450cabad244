/*
 * Shows a prompt while a Player-tagged collider is inside this trigger and, once E has been
 * pressed, loads nextLevelName after holdDuration seconds in range. The trigger callbacks set
 * playerInRange and clear the press. Update reads both to advance holdTimer, and a finished timer
 * starts an async scene load coroutine.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class LevelChangeTrigger : MonoBehaviour
{
    public string nextLevelName;
    public TMP_Text skipText; 
    public TMP_Text leaveText;
    public float holdDuration = 1.0f; 
    public GameObject loadingScreen;
    
    private bool playerInRange = false;
    private bool skipKeyPressed = false;
    private float holdTimer = 0f;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = true;
            holdTimer = 0f;

            // A finished tutorial shows leaveText and an unfinished one shows skipText; leaving
            // the trigger hides both.
            if (TutorialScript.tutorialfullcomplete)
            {
                leaveText.gameObject.SetActive(true);
            }
            else
            {
                skipText.gameObject.SetActive(true);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInRange = false;
            skipKeyPressed = false;
            skipText.gameObject.SetActive(false);
            leaveText.gameObject.SetActive(false);
        }
    }

    void Update()
    {
        if (playerInRange && Input.GetKeyDown(KeyCode.E))
        {
            // After one press the timer counts while the player is in range, with no need to hold
            // the key; leaving clears the press.
            skipKeyPressed = true;
        }

        if (skipKeyPressed && playerInRange)
        {
            // At 60 frames a second and a holdDuration of 1, the load starts about 60 frames after
            // the press.
            holdTimer += Time.deltaTime;
            if (holdTimer >= holdDuration)
            {
                // Clearing the press starts the load once, not again each frame until it is done.
                skipKeyPressed = false;
                StartCoroutine(LoadNextLevelAsync());
            }
        }
        else
        {
            // Any frame without a pending press while in range restarts the count from zero.
            holdTimer = 0f;
        }
    }

    IEnumerator LoadNextLevelAsync()
    {
        // The coroutine only waits for the load; nothing runs after it completes.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(nextLevelName);

        while (!asyncLoad.isDone)
        {
            yield return null; 
        }
    }
}

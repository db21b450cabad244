/*
 * Runs a two-phase timer that starts only when StartFirstCountdown is called. The first phase
 * counts countdownDuration seconds down frame by frame. The second phase resets the timer, plays
 * the countdown clip, keeps the spotlight active and checks each frame whether the player is
 * hiding, catching the player at most once per run. When it ends, the spotlight is turned off, the
 * labels switch back and the tutorial step is completed through a TutorialScript found in the
 * scene. Every text in countdownTexts shows the same label.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class CameraCountdown : MonoBehaviour
{
    public float countdownDuration = 5f;
    private float countdownTimer;
    private bool camerasOn = true;

    private bool playerDetectedDuringSecondCountdown;

    public TMP_Text[] countdownTexts;
    public ThirdPersonController thirdPersonController;
    public Light spotlight;
    public AudioClip countdown;
    [SerializeField] private AudioSource audioSource;

    private void Start()
    {
        if (audioSource == null)
        {
            Debug.LogError("AudioSource component not found! Please assign it in the Unity Inspector.");
            return;
        }
    }

    public void StartFirstCountdown()
    {
        // Resets the timer, the label mode and the caught flag, so each run can catch the player
        // again.
        countdownTimer = countdownDuration;
        camerasOn = true;
        playerDetectedDuringSecondCountdown = false;
        UpdateUI();
        StartCoroutine(FirstCountdownCoroutine());
    }

    private IEnumerator FirstCountdownCoroutine()
    {
        while (countdownTimer > 0)
        {
            // Counts down by frame time; the loop exits on the first frame the timer reaches zero
            // or below, so it can end slightly negative.
            countdownTimer -= Time.deltaTime;
            UpdateUI();
            yield return null;
        }

        StartSecondCountdown();
    }

    private void StartSecondCountdown()
    {
        countdownTimer = countdownDuration;
        camerasOn = false;
        UpdateUI();
        // Call a method to start the second level countdown or any other related functionality.
        StartCoroutine(SecondCountdownCoroutine());

        if (countdown != null && audioSource != null)
        {
            audioSource.PlayOneShot(countdown);
        }
    }

    private IEnumerator SecondCountdownCoroutine()
    {
        while (countdownTimer > 0)
        {
            countdownTimer -= Time.deltaTime;
            UpdateUI();

            // Runs every frame; SetActive on an already active object changes nothing.
            ActivateSpotlight();

            // Check if the player is detected
            if (!IsPlayerHiding() && !playerDetectedDuringSecondCountdown)
            {
                Debug.Log("Player detected during second countdown");
                // The flag limits PlayerCaught to one call per run, even while the player stays
                // out of hiding for many frames.
                playerDetectedDuringSecondCountdown = true;
                thirdPersonController.PlayerCaught();
            }

            yield return null;
        }

        DeactivateSpotlight();

        camerasOn = true;
        UpdateUI();

        Debug.Log("Second countdown complete"); // Log countdown completion

        // Update level counter once on next level
        TutorialScript tutorialScript = FindObjectOfType<TutorialScript>();
        if (tutorialScript != null)
        {
            tutorialScript.CompleteTutorial5();
        }
        else
        {
            Debug.LogError("TutorialScript not found or attached to the same GameObject.");
        }
    }

    private void ActivateSpotlight()
    {
        if (spotlight != null)
        {
            spotlight.gameObject.SetActive(true);
        }
    }

    private void DeactivateSpotlight()
    {
        if (spotlight != null)
        {
            spotlight.gameObject.SetActive(false);
        }
    }

    private bool IsPlayerHiding()
    {
        ThirdPersonController playerController = FindObjectOfType<ThirdPersonController>();
        // Reads the hiding state from whichever controller the scene search finds, not from the
        // thirdPersonController field; if none is found this returns false, which counts as being
        // seen.
        return playerController != null && playerController.isHiding;
    }

    private void UpdateUI()
    {
        // Rounds up, so 4.2 s left shows 5s and a timer just below zero shows 0s.
        int secondsRemaining = Mathf.CeilToInt(countdownTimer);
        string text = camerasOn ? "Camera turns on in: " : "Camera turns off in: ";

        foreach (TMP_Text countdownText in countdownTexts)
        {
            countdownText.text = text + secondsRemaining.ToString() + "s";
        }
    }
}

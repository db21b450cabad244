/*
 * Tracks objective progress from the trigger contacts of the object it is on: tools counted up to
 * maxCollectibles, the briefcase pickup, and entering the tagged zone once the briefcase is taken.
 * Objective texts change through a fade-out coroutine that swaps the string and then starts a
 * fade-in. Update polls the objective flags to show later objectives once each. Inside the zone, a
 * single E press starts a hold timer that loads nextLevelName asynchronously after holdDuration
 * seconds in range.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CollectibleCounter : MonoBehaviour
{
    public TextMeshProUGUI titleText1;
    public TextMeshProUGUI titleText2;

    public TextMeshProUGUI mainText1;
    public TextMeshProUGUI mainText2;

    public float fadeDuration = 0.5f;
    public string collectibleTag = "Collectible";
    public string bcTag = "BriefCase";
    public string evil = "EVille";
    public int maxCollectibles = 3;

    public bool objective1complete;
    public bool objective2complete;
    public bool objective3complete;
    public bool objective4complete;
    public bool briefcase;

    private bool played3 = false;
    private bool played4 = false;
    private int collectedCount = 0;
    public string nextLevelName;

    public TMP_Text leaveText;
    public GameObject loadingScreen;

    private bool playerInRange = false;
    private bool skipKeyPressed = false;
    private float holdTimer = 0f;
    public float holdDuration = 1f;

    public AudioClip pickedUp;
    public AudioClip completed;
    [SerializeField] private AudioSource audioSource;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(collectibleTag))
        {
            // Each collectible entered adds one; deactivating its object right after stops it from
            // triggering again.
            collectedCount++;
            if (pickedUp != null && audioSource != null)
            {
                audioSource.PlayOneShot(pickedUp);
            }
            UpdateCounterText();
            other.gameObject.SetActive(false);

            // With maxCollectibles 3, the third pickup brings the count to 3 and switches to the
            // next objective text.
            if (collectedCount >= maxCollectibles)
            {
                NextObjective();
                objective1complete = true;
            }
        }

        if (other.CompareTag(bcTag))
        {
            if (pickedUp != null && audioSource != null)
            {
                audioSource.PlayOneShot(pickedUp);
            }
            objective3complete = true;
            other.gameObject.SetActive(false);
        }

        // The zone only arms the leave prompt once the briefcase is taken; entering before then
        // does nothing here.
        if (other.CompareTag(evil) && objective3complete == true)
        {
            Debug.Log("Entered evil");

            objective4complete = true;

            playerInRange = true;
            holdTimer = 0f;

            leaveText.gameObject.SetActive(true);
        }
    }

    private void OnTriggerExit(Collider other)
    {

        // Any exit from the zone clears the range flag and the E press, whatever the briefcase
        // state.
        if (other.CompareTag(evil))
        {
            playerInRange = false;
            skipKeyPressed = false;
            leaveText.gameObject.SetActive(false);
        }
    }

    private void UpdateCounterText()
    {
        mainText1.text = $"Collect all the tools: {collectedCount}/{maxCollectibles}";
        mainText2.text = $"Collect all the tools: {collectedCount}/{maxCollectibles}";
    }

    private void NextObjective()
    {
        if (completed != null && audioSource != null)
        {
            audioSource.PlayOneShot(completed);
        }

        FadeText(titleText1, "Lights  Out");
        FadeText(titleText2, "Lights  Out");


        FadeText(mainText1, "Sabotage the electiricity box");
        FadeText(mainText2, "Sabotage the electiricity box");
    }

    private void Objective3()
    {
        // played3 keeps this sound to one play; Update also stops calling this method once played3
        // is set.
        if (completed != null && audioSource != null && played3 == false)
        {
            audioSource.PlayOneShot(completed);
        }

        FadeText(titleText1, "It's Just Business");
        FadeText(titleText2, "It's Just Business");


        FadeText(mainText1, "Collect the briefcase");
        FadeText(mainText2, "Collect the briefcase");
        played3 = true;
    }

    private void Objective4()
    {
        // played4 works like played3: one sound, and Update stops calling this method once it is
        // set.
        if (completed != null && audioSource != null && played4 == false)
        {
            audioSource.PlayOneShot(completed);
        }

        FadeText(titleText1, "A  small intrusion");
        FadeText(titleText2, "A  small intrusion");


        FadeText(mainText1, "Get into E-Ville Corp");
        FadeText(mainText2, "Get into E-Ville Corp");
        played4 = true;
    }

    private void FadeText(TextMeshProUGUI text, string newText)
    {
        // Each call starts its own coroutine, so the title and main texts fade in parallel.
        StartCoroutine(FadeOutText(text, newText));
    }

    private IEnumerator FadeOutText(TextMeshProUGUI text, string newText)
    {
        float elapsedTime = 0f;
        Color originalColor = text.color;

        while (elapsedTime < fadeDuration)
        {
            // Example: with fadeDuration 0.5 and 0.25 s elapsed, alpha is 0.5.
            float alpha = Mathf.Lerp(1f, 0f, elapsedTime / fadeDuration);
            text.color = new Color(originalColor.r, originalColor.g, originalColor.b, alpha);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // The loop stops before alpha reaches exactly 0, so it is set here, and the text is
        // swapped while it is invisible.
        text.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
        text.text = newText;
        StartCoroutine(FadeInText(text));
    }

    private IEnumerator FadeInText(TextMeshProUGUI text)
    {
        float elapsedTime = 0f;
        // Keeps the colour channels of the faded text; only alpha is animated back up.
        Color originalColor = text.color;

        while (elapsedTime < fadeDuration)
        {
            float alpha = Mathf.Lerp(0f, 1f, elapsedTime / fadeDuration);
            text.color = new Color(originalColor.r, originalColor.g, originalColor.b, alpha);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        text.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
    }

    private void Update()
    {
        if (objective2complete == true && played3 == false)
        {
            Objective3();
        }

        if (objective3complete == true)
        {
            if (played4 == false)
            {
                Objective4();
            }

            // E only needs a single press; the timer then runs while the player remains in range.
            // Leaving clears the press, so coming back needs a new one.
            if (playerInRange && Input.GetKeyDown(KeyCode.E))
            {
                Debug.Log("Skip key pressed");
                skipKeyPressed = true;
            }

            if (skipKeyPressed && playerInRange)
            {
                // With holdDuration 1, loading starts after about one second of in-range frames
                // following the E press.
                holdTimer += Time.deltaTime;
                if (holdTimer >= holdDuration)
                {
                    // Clearing the press starts the load once, not again each frame until it is
                    // done.
                    skipKeyPressed = false;
                    StartCoroutine(LoadNextLevelAsync());
                }
            }
            else
            {
                // Leaving range resets the hold time.
                holdTimer = 0f;
            }
        }
    }

    public IEnumerator LoadNextLevelAsync()
    {
        // Replaces the current scene with nextLevelName; the loop only waits frame by frame until
        // loading is done.
        AsyncOperation asyncLoad = SceneManager.LoadSceneAsync(nextLevelName);

        while (!asyncLoad.isDone)
        {
            yield return null;
        }
    }
}

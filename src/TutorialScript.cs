/*
 * Walks the player through tutorial stages in order: press each of W, A, S and D once, then jump
 * with space, then press E once ThirdPersonController.Inventory is 3. Each stage sets a completion
 * flag, fades both title texts and both main texts to new wording, and plays the completed clip.
 * Key presses in the first two stages are ignored while the controller reports hiding.
 * CompleteTutorial5 is public and is not called from Update.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class TutorialScript : MonoBehaviour
{
    public TextMeshProUGUI titleText1;
    public TextMeshProUGUI titleText2;
    public TextMeshProUGUI mainText1;
    public TextMeshProUGUI mainText2;
    public float fadeDuration = 0.5f;

    /// <summary>
    /// Holds one flag per key in W, A, S, D order. Stage 1 finishes once all four are set, in any
    /// order.
    /// </summary>
    private bool[] keysPressed = new bool[4];
    /// <summary>
    /// Set by the first space press that qualifies, so the space stage completes only once.
    /// </summary>
    private bool spacePressed;
    private bool tutorial1completed = false;
    public bool tutorial2completed = false;
    public bool tutorial3completed = false;
    private bool tutorial4completed = false;
    /// <summary>
    /// Static, so other code can read it without a reference to this component. Only
    /// CompleteTutorial5 sets it.
    /// </summary>
    public static bool tutorialfullcomplete = false;

    public AudioClip completed;

    /// <summary>
    /// Found once in Start. Update reads isHiding from it every frame, so one must exist in the
    /// scene.
    /// </summary>
    private ThirdPersonController thirdPersonController;

    [SerializeField]
    private AudioSource audioSource;

    void Start()
    {
        // A new bool[4] is already all false, so this loop only restates that.
        for (int i = 0; i < keysPressed.Length; i++)
        {
            keysPressed[i] = false;
        }

        if (audioSource == null)
        {
            Debug.LogError("AudioSource component not found! Please assign it in the Unity Inspector.");
        }

        thirdPersonController = FindObjectOfType<ThirdPersonController>();
    }

    void Update()
    {
        if (!tutorial1completed)
        {
            // Because this is an else-if chain, at most one key registers per frame. Pressing A
            // and D together counts only A.
            if (Input.GetKeyDown(KeyCode.W) && !keysPressed[0] && !thirdPersonController.isHiding)
            {
                keysPressed[0] = true;
                Debug.Log("W key pressed");
                CheckAllKeysPressed();
            }
            else if (Input.GetKeyDown(KeyCode.A) && !keysPressed[1] && !thirdPersonController.isHiding)
            {
                keysPressed[1] = true;
                Debug.Log("A key pressed");
                CheckAllKeysPressed();
            }
            else if (Input.GetKeyDown(KeyCode.S) && !keysPressed[2] && !thirdPersonController.isHiding)
            {
                keysPressed[2] = true;
                Debug.Log("S key pressed");
                CheckAllKeysPressed();
            }
            else if (Input.GetKeyDown(KeyCode.D) && !keysPressed[3] && !thirdPersonController.isHiding)
            {
                keysPressed[3] = true;
                Debug.Log("D key pressed");
                CheckAllKeysPressed();
            }
        }

        // Space counts only after stage 1. It calls CompleteTutorial3, which sets
        // tutorial3completed and opens the E stage.
        if (tutorial1completed && !tutorial2completed)
        {
            if (!spacePressed && Input.GetKeyDown(KeyCode.Space) && !thirdPersonController.isHiding)
            {
                spacePressed = true;
                Debug.Log("Space bar pressed");
                CompleteTutorial3();
            }
        }

        // Needs exactly 3 in the controller's static Inventory and has no hiding check. It fires
        // once, because CompleteTutorial4 sets tutorial4completed.
        if (tutorial1completed && tutorial3completed && !tutorial4completed && ThirdPersonController.Inventory == 3)
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                Debug.Log("Power-up used.");
                CompleteTutorial4();

                // Trigger the camera countdown when the 'E' key is pressed
                CameraCountdown cameraCountdown = FindObjectOfType<CameraCountdown>();
                // The countdown is looked up when E is pressed. If none exists, the stage still
                // completes and only an error is logged.
                if (cameraCountdown != null)
                {
                    cameraCountdown.StartFirstCountdown();
                }
                else
                {
                    Debug.LogError("CameraCountdown script not found or attached to the same GameObject.");
                }
            }
        }

        // Once stage 4 is done, this logs the hiding state every frame.
        if (tutorial4completed)
        {
            if (thirdPersonController.isHiding)
            {
                Debug.Log("Player is hiding in the box.");
            }
            else
            {
                Debug.Log("Player is not hiding in the box.");
            }
        }
    }


    /// <summary>
    /// Runs after each newly registered key and stops scanning at the first unset flag. With W, A
    /// and S already set and D pressed last, every flag is true and stage 1 completes.
    /// </summary>
    void CheckAllKeysPressed()
    {

        bool allKeysPressed = true;

        foreach (bool keyPressed in keysPressed)
        {
            if (!keyPressed)
            {
                allKeysPressed = false;
                break;
            }
        }
        if (allKeysPressed)
        {
            Debug.Log("All keys pressed, tutorial 1 completed!");
            tutorial1completed = true;

            // Both copies of each text get the same string, each with its own fade coroutine.
            FadeText(titleText1, "What   Frogs   Do   Best");
            FadeText(titleText2, "What   Frogs   Do   Best");

            FadeText(mainText1, "Press the spacebar to jump.");
            FadeText(mainText2, "Press the spacebar to jump.");
            // Sound is optional: a missing clip or source skips playback, and each later stage
            // does the same.
            if (completed != null && audioSource != null)
            {
                audioSource.PlayOneShot(completed);
            }

    


        }
    }

    void CompleteTutorial3()
    {
        tutorial3completed = true;

        FadeText(titleText1, "Drink  Up");
        FadeText(titleText2, "Drink  Up");

        FadeText(mainText1, "Pickup and use the Second Sight can [E].");
        FadeText(mainText2, "Pickup and use the Second Sight can [E].");
        if (completed != null && audioSource != null)
        {
            audioSource.PlayOneShot(completed);
        }
        
    }

    void CompleteTutorial4()
    {
        tutorial4completed = true;

        FadeText(titleText1, "Hide!");
        FadeText(titleText2, "Hide!");

        FadeText(mainText1, "Hide from the camera, get in the box!");
        FadeText(mainText2, "Hide from the camera, get in the box!"); 

        if (completed != null && audioSource != null)
        {
            audioSource.PlayOneShot(completed);
        }
    }

    public void CompleteTutorial5()
    {
        FadeText(titleText1, "Onwards  And  Upwards");
        FadeText(titleText2, "Onwards  And  Upwards");

        FadeText(mainText1, "Use the ladder to leave.");
        FadeText(mainText2, "Use the ladder to leave.");
        if (completed != null && audioSource != null)
        {
            audioSource.PlayOneShot(completed);
        }

        tutorialfullcomplete = true;
    }


    /// <summary>
    /// Fades out, swaps the text, then fades in. Calling it again on the same text before it
    /// finishes runs two coroutines on one color.
    /// </summary>
    private void FadeText(TextMeshProUGUI text, string newText)
    {
        StartCoroutine(FadeOutText(text, newText));
    }

    private System.Collections.IEnumerator FadeOutText(TextMeshProUGUI text, string newText)
    {
        float elapsedTime = 0f;
        // Captured at the start so RGB stays unchanged and only alpha animates.
        Color originalColor = text.color;

        while (elapsedTime < fadeDuration)
        {
            float newAlpha = Mathf.Lerp(1f, 0f, elapsedTime / fadeDuration);
            text.color = new Color(originalColor.r, originalColor.g, originalColor.b, newAlpha);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // The loop exits before alpha reaches 0. With fadeDuration 0.5, a last step at 0.45 s
        // leaves alpha at 0.1, so it is pinned here.
        text.color = new Color(originalColor.r, originalColor.g, originalColor.b, 0f);
        text.text = newText;
        // The fade-in starts only after the swap, so the new string first appears while invisible.
        StartCoroutine(FadeInText(text));
    }

    private System.Collections.IEnumerator FadeInText(TextMeshProUGUI text)
    {
        float elapsedTime = 0f;
        // Reads the color that FadeOutText left, with alpha 0, and keeps its RGB.
        Color originalColor = text.color;

        while (elapsedTime < fadeDuration)
        {
            float newAlpha = Mathf.Lerp(0f, 1f, elapsedTime / fadeDuration);
            text.color = new Color(originalColor.r, originalColor.g, originalColor.b, newAlpha);
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        // Pinned to full opacity because the loop ends just short of 1.
        text.color = new Color(originalColor.r, originalColor.g, originalColor.b, 1f);
    }

    
}

using UnityEngine;
using TMPro;
using Cinemachine;

public class Objective2 : MonoBehaviour
{
    private bool playerInRange = false;
    private bool skipKeyPressed = false;
    private bool obj1comp = false;
    private bool obj2set = false;
    public TMP_Text sabotageText;
    public Collider objectiveCollider;
    /// <summary>
    /// The player must stay in range the whole time. Leaving resets holdTimer to zero.
    /// </summary>
    public float holdDuration = 1f; // Time in range after pressing 'E' until the objective completes
    private float holdTimer = 0f;
    private CollectibleCounter collectibleCounter; // Reference to the CollectibleCounter script
    public CinemachineVirtualCamera activeCam; // Reference to the CinemachineVirtualCamera component

    public Collider childCollider; // Reference to the collider on the child GameObject
    public Light spotlight; // Reference to the spotlight

    private void Start()
    {
        collectibleCounter = FindObjectOfType<CollectibleCounter>();
        if (collectibleCounter == null)
        {
            Debug.LogError("CollectibleCounter script not found in the scene!");
        }

        if (objectiveCollider == null)
        {
            Debug.LogError("Objective collider is not assigned!");
        }

        // Assuming the spotlight is assigned, find its child collider
        childCollider = spotlight.GetComponentInChildren<Collider>();
        if (childCollider == null)
        {
            Debug.LogError("Collider component not found on the child object of the spotlight GameObject!");
        }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("objective 2 collider entered");

        // The prompt and camera are raised only once objective 1 is done and objective 2 is still
        // open.
        if (other.CompareTag("Player") && obj1comp && collectibleCounter.objective2complete == false)
        {
            playerInRange = true;
            holdTimer=0f;
            sabotageText.gameObject.SetActive(true);
            Debug.Log("Text is true");

            // Raise the priority of the objective camera
            activeCam.Priority = 1;


        }
    }

    void OnTriggerExit(Collider other)
    {
        Debug.Log("objective 2 collider exited");

        // Any exit by the player hides the prompt and lowers the camera, whether or not it was
        // shown.
        if (other.CompareTag("Player"))
        {
            playerInRange = false;
            skipKeyPressed = false;
            sabotageText.gameObject.SetActive(false);
            Debug.Log("Text is false");

            // Lower the priority of the objective camera
            activeCam.Priority = 0;
        }
    }


    void Update()
    {
        // Update obj1comp based on CollectibleCounter's objective1complete field
        obj1comp = collectibleCounter != null && collectibleCounter.objective1complete;

        if (obj1comp == true)
        {
            complete();
        }
    }

    /// <summary>
    /// Leaving range clears skipKeyPressed, so on re-entry the timer waits for a fresh E press.
    /// </summary>
    void complete()
    {
        if (!obj2set)
        {
            Debug.Log("obj1comp = true");

            if (playerInRange && Input.GetKeyDown(KeyCode.E))
            {
                skipKeyPressed = true;
            }

            if (skipKeyPressed && playerInRange)
            {
                holdTimer += Time.deltaTime;

                if (holdTimer >= holdDuration)
                {
                    collectibleCounter.objective2complete = true;

                    Debug.Log("Objective 2 complete");

                    // Turn off the spotlight
                    Debug.Log("Spotlight off");
                    spotlight.enabled = false;

                    // Turn off the collider
                    Debug.Log("Collider off");
                    if (childCollider != null)
                    {
                        childCollider.enabled = false;
                    }

                    sabotageText.gameObject.SetActive(false);

                    // Mark Objective 2 as set
                    obj2set = true;
                }
            }
            else
            {
                holdTimer = 0f;
            }
        }
    }
}

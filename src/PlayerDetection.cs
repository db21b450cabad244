/*
 * Watches for the Player inside the cone of this object's child spotlight and logs the first
 * detection. It also reloads the active scene when this body touches an Enemy-tagged object. Start
 * caches the spotlight and the player controller. Update tests the cone until the first detection,
 * and IsPlayerInSpotlight records the last seen player position.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerDetection : MonoBehaviour
{
    public float detectionAngle = 45f; 
    private Light spotlight;
    private ThirdPersonController playerController;
    private bool playerDetected = false;
    private Vector3 lastKnownPlayerPosition;

    private Vector3 originalSpotlightDirection;
    private Vector3 originalPosition;
    private Rigidbody rb;

    void Start()
    {
        spotlight = GetComponentInChildren<Light>();
        if (spotlight == null)
        {
            Debug.LogError("Spotlight component not found!");
        }

        playerController = GameObject.FindGameObjectWithTag("Player").GetComponent<ThirdPersonController>();
        if (playerController == null)
        {
            Debug.LogError("ThirdPersonController script not found on Player GameObject!");
        }

        lastKnownPlayerPosition = transform.position;
        originalSpotlightDirection = spotlight.transform.forward;
        originalPosition = transform.position;

        rb = GetComponent<Rigidbody>();
        // Freezing X and Z rotation lets the rigidbody turn only about its vertical axis.
        rb.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
    }

    void Update()
    {
        // playerDetected is not cleared in this class, so the log appears once per scene load.
        if (!playerDetected && IsPlayerInSpotlight())
        {
            playerDetected = true;
            Debug.Log("Player detected!");
        }
    }

    bool IsPlayerInSpotlight()
    {
        if (playerController == null) return false;

        Vector3 directionToPlayer = (playerController.transform.position - spotlight.transform.position).normalized;

        // The test uses half the angle: at 45, the player must be within 22.5 degrees of the
        // light's forward direction.
        if (Vector3.Angle(spotlight.transform.forward, directionToPlayer) <= detectionAngle / 2)
        {
            RaycastHit hit;
            // The ray must hit the player first within the light's range, so anything in between
            // hides them.
            if (Physics.Raycast(spotlight.transform.position, directionToPlayer, out hit, spotlight.range))
            {
                if (hit.collider.CompareTag("Player"))
                {
                    lastKnownPlayerPosition = playerController.transform.position;
                    return true;
                }
            }
        }
        return false;
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Enemy"))
        {
            Debug.Log("Player collided with the enemy. Restarting level...");
            SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
        }
    }
}

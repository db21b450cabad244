using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Catches the player on entering or staying in this trigger unless hiding.
/// </summary>
public class CameraPlayerDetection : MonoBehaviour
{
    private ThirdPersonController playerController;
    private Collider collider;

    private void Start()
    {
        // Find the player's GameObject by tag
        GameObject playerObject = GameObject.FindGameObjectWithTag("Player");
        playerController = playerObject.GetComponent<ThirdPersonController>();

        // Get the collider component attached to the current GameObject
        collider = GetComponent<Collider>();

        if (playerController == null)
        {
            Debug.LogError("ThirdPersonController script not found on Player GameObject!");
        }

        if (collider == null)
        {
            Debug.LogError("Collider component not found on spotlight GameObject!");
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Check if the collider belongs to the player
        if (other.CompareTag("Player") && !playerController.isHiding )
        {
            // Player is detected, restart the level
            if (collider.enabled)
            {
                Debug.Log("Player detected! Restarting level...");

                if (playerController != null)
                {
                    playerController.PlayerCaught();
                }

            }
        }
    }

    /// <summary>
    /// Fires every physics step while inside, so PlayerCaught can be called repeatedly.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        // Check if the collider belongs to the player
        if (other.CompareTag("Player") && !playerController.isHiding)
        {
            // Player is detected, restart the level
            Debug.Log("Player detected! Restarting level...");

            if (playerController != null)
            {
                playerController.PlayerCaught();
            }
        }
    }
}

/*
 * Records this object's position at Start and, when ReloadPlayerPosition is called, moves the
 * first ThirdPersonController found in the scene to it.
 */
using UnityEngine;

public class Tutorial4Checkpoint : MonoBehaviour
{
    private Vector3 checkpointPosition;

    void Start()
    {
        checkpointPosition = transform.position;
        Debug.Log("Checkpoint position saved: " + checkpointPosition);
    }

    public void ReloadPlayerPosition()
    {
        // FindObjectOfType searches the loaded scenes, so the controller need not be on this
        // object.
        ThirdPersonController playerController = FindObjectOfType<ThirdPersonController>();
        if (playerController != null)
        {
            playerController.transform.position = checkpointPosition;
            Debug.Log("Player position reloaded to checkpoint: " + checkpointPosition);
        }
        else
        {
            Debug.LogError("ThirdPersonController not found or attached to the same GameObject.");
        }
    }
}

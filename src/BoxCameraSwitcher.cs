using Cinemachine;
using UnityEngine;

/// <summary>
/// While the player is inside and hidden, hands priority back to originalCam; leaving restores
/// activeCam.
/// </summary>
public class BoxCameraSwitcher : MonoBehaviour
{
    public Transform Player;    
    public CinemachineVirtualCamera activeCam;
    public HideableBoxUI hideableBox;
    public CinemachineVirtualCamera originalCam;

    void OnTriggerEnter(Collider other)
    {
        // Hiding is checked only on entry, so toggling hide while already inside does not switch
        // cameras.
        if (other.CompareTag("Player"))
        {
            Debug.Log("PLayer In Hideable Collider");

            // Check if the player is hiding
            if (hideableBox != null && hideableBox.isHiding)
            {
                // Player is hiding, perform desired actions here
                Debug.Log("Player is Hidden (CAMERA)");

                activeCam.Priority = 0; // Lower the priority of the current camera
                originalCam.Priority = 1; // Increase the priority of the new camera
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            activeCam.Priority = 1;
            originalCam.Priority = 0;
        }
    }
}

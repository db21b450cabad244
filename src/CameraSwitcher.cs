/*
 * Raises the assigned virtual camera's priority to 1 while a Player-tagged collider is inside this
 * trigger, and drops it to 0 on exit.
 */
using Cinemachine;
using UnityEngine;

public class CameraSwitcher : MonoBehaviour
{
    public Transform Player;
    public CinemachineVirtualCamera activeCam;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            activeCam.Priority = 1;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            activeCam.Priority = 0;
        }
    }
}

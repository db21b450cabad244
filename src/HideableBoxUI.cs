/*
 * Lets the player toggle a hiding state with Q while inside this trigger, swapping the enter and
 * exit prompts to match. isHiding is public so that camera and detection scripts can read it.
 */
using TMPro;
using UnityEngine;

public class HideableBoxUI : MonoBehaviour
{
    
    public TextMeshProUGUI enterMessageText;
    public TextMeshProUGUI exitMessageText;
    public bool isHiding = false;

    private bool playerInZone = false;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInZone = true;
            if (!isHiding)
            {
                enterMessageText.gameObject.SetActive(true);
                exitMessageText.gameObject.SetActive(false);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            playerInZone = false;
            enterMessageText.gameObject.SetActive(false);
            // Leaving while hidden keeps isHiding true and keeps the exit prompt on screen.
            exitMessageText.gameObject.SetActive(isHiding);
        }
    }

    private void Update()
    {
        // Q works only while the player is inside the zone.
        if (playerInZone && Input.GetKeyDown(KeyCode.Q))
        {
            if (isHiding)
            {
                isHiding = false;
                enterMessageText.gameObject.SetActive(true);
                exitMessageText.gameObject.SetActive(false);
            }
            else
            {
                isHiding = true;
                enterMessageText.gameObject.SetActive(false);
                exitMessageText.gameObject.SetActive(true);
            }
        }
    }
}

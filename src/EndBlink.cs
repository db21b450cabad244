/*
 * Blinks a light and its child collider while collectibleCounter.objective3complete is true: 3 s
 * off, light on, collider on 0.1 s later, then 7 s on, and repeat. Start begins blinking if the
 * flag or saved is already set, and Update starts it later when the flag turns true.
 * coroutineRunning keeps the loop to one coroutine.
 */
using System.Collections;
using UnityEngine;

public class EndBlink : MonoBehaviour
{
    public Light spotlight;
    public Collider childCollider;
    public CollectibleCounter collectibleCounter;
    private ThirdPersonController playerController;
    private bool coroutineRunning;
    public bool saved = false;

    private void Start()
    {
        // Assuming the Light component is directly attached to the GameObject
        spotlight = GetComponent<Light>();

        if (spotlight == null)
        {
            Debug.LogError("Light component not found on the spotlight GameObject!");
        }

        // Assuming you have a child GameObject, find its Collider component
        childCollider = GetComponentInChildren<Collider>();

        if (childCollider == null)
        {
            Debug.LogError("Collider component not found on the child object of the spotlight GameObject!");
        }

        // Starts at once when the briefcase objective is already met or saved is set on the
        // component.
        if (collectibleCounter.objective3complete == true || saved == true)
        {
            StartBlink();
        }
    }

    private void Update()
    {
        // coroutineRunning is set in the coroutine's first step, which runs inside StartCoroutine,
        // so this check sees it at once and no second loop starts.
        if (!coroutineRunning && collectibleCounter.objective3complete ==  true)
        {
            StartBlink();
        }
    }

    private void StartBlink()
    {
        StartCoroutine(Blink());
    }

    private IEnumerator Blink()
    {
        coroutineRunning = true;

        Debug.Log("Blink coroutine started");

        // The flag is checked only here, so clearing it ends blinking after the current 10.1 s
        // cycle, with the light and collider left on.
        while (collectibleCounter.objective3complete == true)
        {       
            // Toggle the spotlight off
            Debug.Log("Spotlight off");
            spotlight.enabled = false;

            Debug.Log("Collider off");
            if (childCollider != null)
            {
                childCollider.enabled = false;
            }

            yield return new WaitForSeconds(3);

            Debug.Log("Spotlight on");
            spotlight.enabled = true;

            yield return new WaitForSeconds(0.1f);

            // Ensure the spotlight is on before enabling the collider
            if (spotlight.enabled && childCollider != null)
            {
                Debug.Log("Collider on");
                childCollider.enabled = true;
            }
            yield return new WaitForSeconds(7);
            // Becomes true after the first full cycle.
            saved = true;
        }
        coroutineRunning = false;
    }
}

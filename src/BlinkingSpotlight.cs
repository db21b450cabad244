using System.Collections;
using UnityEngine;

/// <summary>
/// Loops forever: 3 s dark, then 0.1 s lit before the collider turns on, then 5 s lit, giving an
/// 8.1 s cycle.
/// </summary>
public class BlinkingSpotlight : MonoBehaviour
{
    public Light spotlight;
    public Collider childCollider;
    public CollectibleCounter collectibleCounter;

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

        // Blink dereferences spotlight without a null check, so a missing Light fails at the first
        // step.
        StartCoroutine(Blink());
    }

    private IEnumerator Blink()
    {
        Debug.Log("Blink coroutine started");

        while (true)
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

            // The short delay lets the light show before detection is possible.
            yield return new WaitForSeconds(0.1f);

            // Ensure the spotlight is on before enabling the collider
            if (spotlight.enabled && childCollider != null)
            {
                Debug.Log("Collider on");
                childCollider.enabled = true;
            }
            yield return new WaitForSeconds(5);
        }
    }
}

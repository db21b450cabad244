/*
 * Spins the object about a local axis chosen by its tag: Collectible about its forward axis, the
 * three other listed tags about up, and any other tag not at all.
 */
using UnityEngine;

public class Rotator : MonoBehaviour
{
    public float rotationSpeed = 50f;

    void Update()
    {
        if (gameObject.CompareTag("Collectible"))
        {
            // At 50 degrees a second, a full turn takes 7.2 seconds.
            transform.Rotate(Vector3.forward, rotationSpeed * Time.deltaTime);
        }
        else if (gameObject.CompareTag("BriefCase") || gameObject.CompareTag("SecondSight") || gameObject.CompareTag("Zenergy"))
        {
            transform.Rotate(Vector3.up, rotationSpeed * Time.deltaTime);
        }
    }
}

/*
 * Bobs the object vertically around the position it had when Start ran.
 */
using UnityEngine;

public class HoverEffect3D : MonoBehaviour
{
    public float hoverHeight = 0.5f;
    public float hoverSpeed = 1.0f;

    private Vector3 initialPosition;

    void Start()
    {
        initialPosition = transform.position;
    }

    void Update()
    {
        // The offset swings between -hoverHeight and +hoverHeight, and one cycle takes
        // 2π/hoverSpeed seconds, about 6.3 at speed 1.
        float newY = initialPosition.y + Mathf.Sin(Time.time * hoverSpeed) * hoverHeight;
        transform.position = new Vector3(initialPosition.x, newY, initialPosition.z);
    }
}

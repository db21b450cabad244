/*
 * Bobs a UI image up and down on a sine wave around the anchored position it had at Start, keeping
 * its x fixed.
 */
using UnityEngine;
using UnityEngine.UI;

public class HoverImage : MonoBehaviour
{
    public Image uiImage;
    public float hoverHeight = 10f; // Height of the hover in pixels
    public float hoverSpeed = 1f; // Speed of the hover motion

    private Vector3 initialPosition;

    void Start()
    {
        if (uiImage != null)
        {
            initialPosition = uiImage.rectTransform.anchoredPosition;
        }
    }

    void Update()
    {
        if (uiImage != null)
        {
            // The offset stays within ±hoverHeight, and one full cycle takes 2π/hoverSpeed
            // seconds, about 6.3 s at speed 1.
            float newYPosition = initialPosition.y + Mathf.Sin(Time.time * hoverSpeed) * hoverHeight;
            uiImage.rectTransform.anchoredPosition = new Vector2(initialPosition.x, newYPosition);
        }
    }
}

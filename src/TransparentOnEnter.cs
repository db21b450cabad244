using UnityEngine;
using UnityEngine.UI;

public class TransparentOnEnter : MonoBehaviour
{
    public Image uiImage;
    public Collider playerCollider; // Collider on the player character
    public float transparentAlpha = 0.5f; // Transparency level when entering

    private Color initialColor;

    void Start()
    {
        if (uiImage != null)
        {
            // The starting colour is cached once. Its own alpha is dropped: on exit the alpha
            // becomes 1, not the original value.
            initialColor = uiImage.color;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // This compares one specific collider, not a tag, so playerCollider must be the collider
        // that enters the trigger.
        if (other == playerCollider) // Check if the player has entered
        {
            SetTransparent(true);
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other == playerCollider) // Check if the player has exited
        {
            SetTransparent(false);
        }
    }

    private void SetTransparent(bool isTransparent)
    {
        Color newColor = initialColor;
        // At the default setting, entering gives alpha 0.5 and exiting gives alpha 1.
        newColor.a = isTransparent ? transparentAlpha : 1f; // Set alpha to 1 (fully opaque)

        if (uiImage != null)
        {
            uiImage.color = newColor;
        }
    }
}

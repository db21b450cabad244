/*
 * Spins a UI image about its vertical axis at rotationSpeed degrees per second, whatever the frame
 * rate.
 */
using UnityEngine;
using UnityEngine.UI;

public class RotateImage : MonoBehaviour
{
    public Image uiImage;
    public float rotationSpeed = 45f; // Degrees per second

    void Update()
    {
        if (uiImage != null)
        {
            uiImage.rectTransform.Rotate(Vector3.up * rotationSpeed * Time.deltaTime);
        }
    }
}

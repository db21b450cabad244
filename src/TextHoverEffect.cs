/*
 * Bobs a UI text vertically around the anchored position it had at Start, using the same sine
 * pattern as the 3D hover but in UI units.
 */
using UnityEngine;
using TMPro;

public class TextHoverEffect : MonoBehaviour
{
    public TextMeshProUGUI textMeshPro;
    public float hoverHeight = 10f;
    public float hoverSpeed = 1f;

    private Vector3 initialPosition;

    void Start()
    {
        if (textMeshPro != null)
        {
            // If textMeshPro is assigned only after Start, the bob centres on (0,0).
            initialPosition = textMeshPro.rectTransform.anchoredPosition;
        }
    }

    void Update()
    {
        if (textMeshPro != null)
        {
            float newY = initialPosition.y + Mathf.Sin(Time.time * hoverSpeed) * hoverHeight;
            textMeshPro.rectTransform.anchoredPosition = new Vector2(initialPosition.x, newY);
        }
    }
}

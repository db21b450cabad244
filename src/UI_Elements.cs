using UnityEngine;

public class UI_Elements : MonoBehaviour
    {

    public float vibrationAmount = 5f; // Adjust the vibration strength as needed

    // Update is called once per frame
    void Update()
    {
        // The offset is added to the current position every frame rather than to a fixed origin.
        // Over time the element sweeps back and forth without settling on one position.
        float vibration = Mathf.Sin(Time.time) * vibrationAmount;
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x + vibration, rectTransform.anchoredPosition.y);
    }
}

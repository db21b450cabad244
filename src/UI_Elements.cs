using UnityEngine;

public class UI_Elements : MonoBehaviour
    {

    public float vibrationAmount = 5f; // Adjust the vibration strength as needed

    private Vector2 initialPosition;

    void Start()
    {
        initialPosition = GetComponent<RectTransform>().anchoredPosition;
    }

    // Update is called once per frame
    void Update()
    {
        // The offset is taken from the position at Start, so the element sways about it.
        float vibration = Mathf.Sin(Time.time) * vibrationAmount;
        RectTransform rectTransform = GetComponent<RectTransform>();
        rectTransform.anchoredPosition = new Vector2(initialPosition.x + vibration, rectTransform.anchoredPosition.y);
    }
}

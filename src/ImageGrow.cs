/*
 * Each frame pulses the object's uniform scale between minScale and maxScale and turns it to face
 * the main camera.
 */
using UnityEngine;

public class ImageGrow : MonoBehaviour
{
    public float minScale = 25f;
    public float maxScale = 30f;
    public float speed = 2f;

    void Update()
    {
        // Maps the sine's range of -1 to 1 onto 0 to 1, so by default the scale runs from 25 to
        // 30.
        float scaleFactor = (Mathf.Sin(Time.time * speed) + 1) / 2f;
        float scale = Mathf.Lerp(minScale, maxScale, scaleFactor);
        transform.localScale = new Vector3(scale, scale, scale);
        Vector3 directionToCamera = Camera.main.transform.position - transform.position;

        transform.LookAt(transform.position + directionToCamera, Vector3.up);
    }
}

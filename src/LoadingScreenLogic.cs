/*
 * At Start, places this object on the main camera's near plane, offset from a viewport corner, or
 * logs an error if no camera is found.
 */
using UnityEngine;

public class LoadingScreenLogic : MonoBehaviour
{
    public Camera mainCamera;
    public Vector2 offset = new Vector2(10f, 10f);

    void Start()
    {
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
        }

        if (mainCamera != null)
        {
            // Viewport point (1,0) is the bottom-right corner, and the offset is subtracted along
            // world x and y rather than screen axes.
            Vector3 topRightCorner = new Vector3(1, 0, mainCamera.nearClipPlane);
            Vector3 topRightWorldPosition = mainCamera.ViewportToWorldPoint(topRightCorner);
            transform.position = topRightWorldPosition - new Vector3(offset.x, offset.y, 0f);
        }
        else
        {
            Debug.LogError("Main camera not found.");
        }
    }
}

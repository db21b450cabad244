using UnityEngine;

/// <summary>
/// Aligns the sprite with the camera's rotation rather than pointing at its position, so all
/// sprites stay parallel to the view plane.
/// </summary>
public class Billboard : MonoBehaviour
{
    private Camera mainCamera;

    void Start()
    {
        // Find the main camera in the scene
        mainCamera = Camera.main;
    }

    /// <summary>
    /// Camera.main is cached once in Start; a camera swapped in later is not followed.
    /// </summary>
    void Update()
    {
        // Rotate the sprite to always face the camera
        transform.LookAt(transform.position + mainCamera.transform.rotation * Vector3.forward,
                         mainCamera.transform.rotation * Vector3.up);
    }
}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fades every child renderer's material alpha for a time, then restores full opacity;
/// isTransparent is true during this.
/// </summary>
public class TransparentWalls : MonoBehaviour
{
    private Renderer[] renderers;
    public bool isTransparent;

    void Start()
    {
        // Get the Renderer components of the wall and its children
        renderers = GetComponentsInChildren<Renderer>();
    }

    public void MakeWallsTransparent(float transparency, float duration)
    {
        // Call the coroutine to fade the material to transparency; an earlier fade still waiting
        // is stopped, so it cannot restore opacity during this one.
        StopAllCoroutines();
        StartCoroutine(FadeToTransparency(transparency, duration));
    }

    IEnumerator FadeToTransparency(float transparency, float duration)
    {
        // Set the flag indicating the walls are becoming transparent
        isTransparent = true;

        Debug.Log("Setting isTransparent to true TW");
        // Set initial transparency
        foreach (Renderer renderer in renderers)
        {
            // renderer.materials returns per-renderer instance copies, so shared material assets
            // are not changed.
            Material[] materials = renderer.materials;
            foreach (Material material in materials)
            {
                Color color = material.color;
                // Alpha shows only on materials whose shader supports transparency.
                color.a = transparency;
                material.color = color;
            }
            renderer.materials = materials;
        }

        // Wait for the specified duration
        yield return new WaitForSeconds(duration);

        // Set the transparency back to opaque
        foreach (Renderer renderer in renderers)
        {
            Material[] materials = renderer.materials;
            foreach (Material material in materials)
            {
                Color color = material.color;
                // Restores alpha to 1 rather than the original value.
                color.a = 1f;
                material.color = color;
            }
            renderer.materials = materials;
        }
        isTransparent = false;
        Debug.Log("Setting isTransparent to false TW");
    }
}

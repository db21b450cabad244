/*
 * Hides a collectable's visuals and collider when it is picked up and shows its held-item UI, then
 * hides that UI when the item is used. ThirdPersonController calls Pickup on collision and
 * HidePickupImage on use. The object itself stays in the scene, so its AudioSource can still play
 * the used sound.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PickUpItem : MonoBehaviour
{

    public GameObject pickupImage;
    public GameObject pressE;
    public AudioClip pickupSound;
    public AudioClip usedSound;

    private Renderer[] childRenderers;
    [SerializeField]
    private AudioSource audioSource;

   private Collider itemCollider;

    void Start()
    {
        // Renderers are cached once here, so Pickup hides only the children that were present at
        // Start.
        childRenderers = GetComponentsInChildren<Renderer>();
        itemCollider = GetComponent<Collider>();

        if (audioSource == null)
        {
            Debug.LogError("AudioSource component not found! Please assign it in the Unity Inspector.");
        }

        if (pickupImage != null)
        {
            pickupImage.SetActive(false);
        }

        if (pressE != null)
        {
            pressE.SetActive(false);
        }
    }

    public void Pickup()
    {
        if (itemCollider != null)
        {
            // With the collider off, the player cannot collide with this item again.
            itemCollider.enabled = false;
        }

        foreach (Renderer renderer in childRenderers)
        {
            renderer.enabled = false;
        }

        if (pickupImage != null)
        {
            pickupImage.SetActive(true);
        }

        if (pressE != null)
        {
            pressE.SetActive(true);
        }

        if (pickupSound != null && audioSource != null)
        {
            audioSource.PlayOneShot(pickupSound);
        }

    }
public void HidePickupImage()
{
    if (pickupImage != null)
    {
        pickupImage.SetActive(false);
    }
    
    if (pressE != null)
    {
        pressE.SetActive(false);
    }
    
    if (usedSound != null && audioSource != null)
    {
        audioSource.PlayOneShot(usedSound);
    }
}
}

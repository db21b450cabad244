/*
 * Swaps a Text's string behind a fade. The CanvasGroup on this object fades out, the text changes
 * while it is invisible, and then it fades back in, with each half taking fadeDuration.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFadeTransition : MonoBehaviour
{
    public Text textComponent;
    public float fadeDuration = 0.5f;

    public void ChangeTextWithFade(string newText)
    {
        // Each call starts its own coroutine, so overlapping calls both drive the same alpha.
        StartCoroutine(FadeTransition(newText));
    }

    private System.Collections.IEnumerator FadeTransition(string newText)
    {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        float timer = 0f;

        while (timer < fadeDuration)
        {
            canvasGroup.alpha = Mathf.Lerp(1f, 0f, timer / fadeDuration);
            timer += Time.deltaTime;
            yield return null;
        }

        // The last Lerp step stops short of 0, so alpha is pinned here after the loop.
        canvasGroup.alpha = 0f;
        textComponent.text = newText;
        timer = 0f;

        while (timer < fadeDuration)
        {
            canvasGroup.alpha = Mathf.Lerp(0f, 1f, timer / fadeDuration);
            timer += Time.deltaTime;
            yield return null;
        }

        canvasGroup.alpha = 1f;
    }
}

using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Fades a full-screen image to opaque, then loads the next scene in the build.
/// </summary>
public class SceneChangeFader : MonoBehaviour
{
    [SerializeField] private Image fadeImage;
    [SerializeField] private float fadeDuration = 1f;

    private bool isFading;

    public void StartNextSceneFade()
    {
        // The intro can end by itself and by a skip; the next scene is loaded only once.
        if (isFading) return;

        isFading = true;
        StartCoroutine(FadeToNextScene());
    }

    private IEnumerator FadeToNextScene()
    {
        fadeImage.gameObject.SetActive(true);
        float fadeTime = 0;

        while (fadeTime < fadeDuration)
        {
            fadeTime += Time.deltaTime;
            Color color = fadeImage.color;
            fadeImage.color = new Color(color.r, color.g, color.b, Mathf.Clamp01(fadeTime / fadeDuration));
            yield return null;
        }

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }
}

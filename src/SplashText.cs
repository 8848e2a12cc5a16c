/*
 * Shows queued title, subtitle and image splashes one at a time by fading them in, holding, then
 * fading out. The queue and the isDisplaying flag are static, so every SplashText instance draws
 * from one shared queue. Update dequeues only while nothing is showing, and the flag stays set
 * from the start of FadeIn until FadeOut ends. EnqueueSplashText can therefore be called from
 * anywhere without a reference to an instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SplashText : MonoBehaviour
{
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI subtitleText;
    public Image splashImage;
    public float fadeInDuration = 1f;
    public float displayDuration = 5f;
    public float fadeOutDuration = 1f;

    /// <summary>
    /// Shared by all instances. Entries wait here until isDisplaying is false.
    /// </summary>
    private static Queue<SplashInfo> splashQueue = new Queue<SplashInfo>();
    private static bool isDisplaying = false;

    void Start()
    {
        // Starts fully transparent so nothing shows before the first splash fades in.
        SetAlpha(titleText, 0f);
        SetAlpha(subtitleText, 0f);
        SetAlpha(splashImage, 0f);
    }

    void Update()
    {
        if (splashQueue.Count > 0 && !isDisplaying)
        {
            SplashInfo splashInfo = splashQueue.Dequeue();
            SetText(splashInfo.title, splashInfo.subtitle);
            SetImage(splashInfo.image);
            // StartCoroutine runs FadeIn up to its first yield at once, so isDisplaying is already
            // true when this Update returns, and no other instance dequeues in the same frame.
            StartCoroutine(FadeIn());
        }
    }

    public static void EnqueueSplashText(string title, string subtitle, Sprite image)
    {
        SplashInfo splashInfo = new SplashInfo(title, subtitle, image);
        splashQueue.Enqueue(splashInfo);
    }


    /// <summary>
    /// Drops all pending entries and clears the flag, so the next Update on any instance may start
    /// a new splash.
    /// </summary>
    public static void ResetSplashQueue()
    {
        splashQueue.Clear();
        isDisplaying = false;
    }

    IEnumerator FadeIn()
    {
        isDisplaying = true;
        float elapsedTime = 0f;

        while (elapsedTime < fadeInDuration)
        {
            elapsedTime += Time.deltaTime;
            // Mathf.Lerp clamps its fraction, so the last frame's overshoot still gives an alpha
            // of exactly 1.
            float alpha = Mathf.Lerp(0f, 1f, elapsedTime / fadeInDuration);
            SetAlpha(titleText, alpha);
            SetAlpha(subtitleText, alpha);
            SetAlpha(splashImage, alpha);
            yield return null;
        }

        yield return new WaitForSeconds(displayDuration);

        // The fade-out is started as a separate coroutine after the hold. isDisplaying is cleared
        // only when the fade-out ends.
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        float elapsedTime = 0f;

        while (elapsedTime < fadeOutDuration)
        {
            elapsedTime += Time.deltaTime;
            float alpha = Mathf.Lerp(1f, 0f, elapsedTime / fadeOutDuration);
            SetAlpha(titleText, alpha);
            SetAlpha(subtitleText, alpha);
            SetAlpha(splashImage, alpha);
            yield return null;
        }

        isDisplaying = false;
    }

    void SetAlpha(Graphic graphic, float alpha)
    {
        // Color is a struct, so it is copied, changed and assigned back for the new alpha to take
        // effect.
        Color color = graphic.color;
        color.a = alpha;
        graphic.color = color;
    }

    private void SetText(string title, string subtitle)
    {
        titleText.text = title;
        subtitleText.text = subtitle;
    }

    private void SetImage(Sprite sprite)
    {
        splashImage.sprite = sprite;
    }

    private class SplashInfo
    {
        public string title;
        public string subtitle;
        public Sprite image;

        public SplashInfo(string title, string subtitle, Sprite image)
        {
            this.title = title;
            this.subtitle = subtitle;
            this.image = image;
        }
    }
}

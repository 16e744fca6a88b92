/*
 * Plays a timed title card. After initialPause the background image fades in, then the title, then
 * the subtitle, each after its gap, and after showTime all three fade out together. Chained Invoke
 * calls step through the stages. One shared timer serves whichever fade is active, so each Start
 * method resets it and switches off the previous stage's flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelTransitionLabel : MonoBehaviour {
    [SerializeField]
    private GameObject background;

    [SerializeField]
    private GameObject title;

    [SerializeField]
    private GameObject subtitle;

    [Space]

    [SerializeField]
    private float initialPause;

    [SerializeField]
    private float timeBetweenBackgroundAndTitle;

    [SerializeField]
    private float timeBetweenTitelAndSubtitle;

    [SerializeField]
    private float showTime;

    [SerializeField]
    private float fadeInDuration;

    [SerializeField]
    private float fadeOutDuration;

    private bool backgroundFading = false;
    private bool titleFading = false;
    private bool subtitleFading = false;
    private bool isFadingOut = false;

    /// <summary>
    /// Counts up from 0 to fadeInDuration during fade-ins, and down from fadeOutDuration to 0
    /// during the fade-out.
    /// </summary>
    private float timer;

    void Start() {
        Invoke("StartBackgroundFadeIn", initialPause);
    }

    void Update() {
        TryFadingBackground();
        TryFadingTitle();
        TryFadingSubtitle();
        TryFadingOut();
    }

    private void TryFadingBackground() {
        if (backgroundFading) {
            timer += Time.deltaTime;
            if (timer >= fadeInDuration) {
                timer = fadeInDuration;
                backgroundFading = false;
            }
            // Alpha is timer divided by fadeInDuration: 0.5 s into a 2 s fade gives 0.25.
            ChangeAlphaOfImage(background.GetComponent<Image>(), timer / fadeInDuration);
        }
    }

    private void TryFadingTitle() {
        if (titleFading) {
            timer += Time.deltaTime;
            if (timer >= fadeInDuration) {
                timer = fadeInDuration;
                titleFading = false;
            }
            ChangeAlphaOfImage(title.GetComponent<Image>(), timer / fadeInDuration);
        }
    }

    private void TryFadingSubtitle() {
        if (subtitleFading) {
            timer += Time.deltaTime;
            if (timer >= fadeInDuration) {
                timer = fadeInDuration;
                subtitleFading = false;
            }
            ChangeAlphaOfImage(subtitle.GetComponent<Image>(), timer / fadeInDuration);
        }
    }

    private void TryFadingOut() {
        if (isFadingOut) {
            timer -= Time.deltaTime;
            if (timer <= 0) {
                timer = 0;
                isFadingOut = false;
            }
            // All three images get the same alpha, so they fall from 1 to 0 together.
            ChangeAlphaOfImage(background.GetComponent<Image>(), timer / fadeOutDuration);
            ChangeAlphaOfImage(title.GetComponent<Image>(), timer / fadeOutDuration);
            ChangeAlphaOfImage(subtitle.GetComponent<Image>(), timer / fadeOutDuration);
        }
    }

    private void StartBackgroundFadeIn() {
        backgroundFading = true;
        timer = 0;
        // The delay adds fadeInDuration so the gap counts from the end of the background fade: a
        // fade of 1 and a gap of 0.5 start the title 1.5 s later.
        Invoke("StartTitleFadeIn", timeBetweenBackgroundAndTitle + fadeInDuration);
    }

    private void StartTitleFadeIn() {
        backgroundFading = false;
        titleFading = true;
        // The background is set fully opaque here because the shared timer is about to be reset
        // and will no longer drive it.
        ChangeAlphaOfImage(background.GetComponent<Image>(), 1);
        timer = 0;
        Invoke("StartSubtitleFadeIn", timeBetweenTitelAndSubtitle + fadeInDuration);
    }

    private void StartSubtitleFadeIn() {
        titleFading = false;
        subtitleFading = true;
        ChangeAlphaOfImage(title.GetComponent<Image>(), 1);
        timer = 0;
        Invoke("StartFadeOut", showTime + fadeInDuration);
    }

    private void StartFadeOut() {
        subtitleFading = false;
        isFadingOut = true;
        // Starting at fadeOutDuration makes the first fade-out alpha exactly 1.
        timer = fadeOutDuration;
    }

    private void ChangeAlphaOfImage(Image image, float alpha) {
        image.color = new Color(image.color.r, image.color.g,
            image.color.b, alpha);
    }
}

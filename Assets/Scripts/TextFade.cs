/*
 * Shows story texts one at a time: each fades in, stays for showTime, fades out, and the next
 * follows after timeBetweenTexts. Each Stop method schedules the next Start with Invoke, and one
 * timer drives whichever fade is active. When every text has been shown, or either player presses
 * A on keyboard or controller, Update asks the attached SceneChanger to load the next scene and
 * does nothing else.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextFade : InputManager {
    [SerializeField]
    private GameObject[] storyTexts;
    private Text[] texts;
    /// <summary>
    /// Index of the text currently fading; it advances only when a fade-out completes.
    /// </summary>
    private int iterator;

    private bool isFadingIn;
    private bool isFadingOut;

    [SerializeField]
    private float fadeInDuration = 1;

    [SerializeField]
    private float fadeOutDuration = 1;

    [SerializeField]
    private float showTime = 3;

    [SerializeField]
    private float timeBetweenTexts = 1;

    [SerializeField]
    private float initialPause = 1;

    private float timer;

    private bool hasStartedSoundFade = false;

    private SceneChanger sceneChanger;

    void Update() {
        // This check runs before any fade, so skipping or reaching the end stops all indexing into
        // texts; from then on the load request repeats every frame.
        if (iterator >= texts.Length || IsAButtonDown(Player.Player1, InputMethod.KeyBoard) || IsAButtonDown(Player.Player2, InputMethod.KeyBoard) || IsAButtonDown(Player.Player1, InputMethod.Controller) || IsAButtonDown(Player.Player2, InputMethod.Controller)) {
            if (sceneChanger != null) {
                sceneChanger.TryLoadNextScene();
            }
            return;
        }
        TryFadeIn();
        TryFadeOut();
        TryFadeSound();
    }

    private void StartFadeOut() {
        isFadingOut = true;
        timer = fadeOutDuration;
    }

    private void StopFadeOut() {
        isFadingOut = false;
        iterator++;
        Invoke("StartFadeIn", timeBetweenTexts);
    }

    private void StartFadeIn() {
        isFadingIn = true;
        timer = 0;
    }

    private void StopFadeIn() {
        isFadingIn = false;
        Invoke("StartFadeOut", showTime);
    }

    private void TryFadeIn() {
        if (isFadingIn) {
            timer += Time.deltaTime;
            if (timer >= fadeInDuration) {
                timer = fadeInDuration;
            }
            ChangeAlphaOfText(texts[iterator], timer/fadeInDuration);
            // The exact comparison works because the clamp above assigns fadeInDuration itself
            // once it is reached.
            if (timer == fadeInDuration) {
                StopFadeIn();
            }
        }
    }

    private void TryFadeOut() {
        if (isFadingOut) {
            timer -= Time.deltaTime;
            if (timer <= 0) {
                timer = 0;
            }
            ChangeAlphaOfText(texts[iterator], timer/fadeOutDuration);
            if (timer == 0) {
                StopFadeOut();
            }
        }
    }

    private void TryFadeSound() {
        // When the index reaches the last text, the sound fade starts once, lasting one full text
        // cycle: with the defaults, 1 + 1 + 3 gives 5 seconds.
        if (iterator == texts.Length - 1 && !hasStartedSoundFade && this.sceneChanger != null) {
            this.sceneChanger.TryFadeSound(this.fadeOutDuration + this.fadeInDuration + this.showTime);
            this.hasStartedSoundFade = true;
        }
    }

    private void ChangeAlphaOfText(Text text, float alpha) {
        text.color = new Color(text.color.r, text.color.g,
            text.color.b, alpha);
    }

    void Start() {
        Invoke("StartFadeIn", initialPause);
        if (this.sceneChanger != null) {
            this.sceneChanger.TryPreLoadNextScene();
        }
    }

    void Awake() {
        texts = new Text[storyTexts.Length];
        for (int i = 0; i < storyTexts.Length; i++) {
            texts[i] = storyTexts[i].GetComponent<Text>();
        }

        this.sceneChanger = gameObject.GetComponent<SceneChanger>();
    }
}

/*
 * Fades an AudioSource's volume between two multipliers of the user's sound setting over a set
 * time. Awake starts a fade from half to full volume over fadeIn seconds. Update advances
 * whichever fade ReduceAudioOverTime last started, and then holds the end multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmbientSound : MonoBehaviour {
    [SerializeField]
    private float fadeIn = 5;

    private float startMultiplier = 1;
    private float maxTimeSpan;
    private float timeSpan;
    private float endMultiplier;
    private bool changeSound = false;
    AudioSource source;

    void Update() {
        if (source != null) {
            if (changeSound) {
                timeSpan += Time.deltaTime;
                if (timeSpan >= maxTimeSpan) {
                    timeSpan = maxTimeSpan;
                    changeSound = false;
                }
                // The multiplier is interpolated linearly: with start 0.5, end 1, maxTimeSpan 5
                // and timeSpan 2.5, it comes to 0.75.
                source.volume = VolumeOptions.soundVolume * (startMultiplier + (endMultiplier - startMultiplier) * (timeSpan / maxTimeSpan));
            } else {
                // When no fade is running, the volume follows the user's setting every frame, at
                // the multiplier the last fade ended on.
                source.volume = VolumeOptions.soundVolume * endMultiplier;
            }
        }
    }

    /// <summary>
    /// Each call restarts the elapsed time at zero, so a new fade replaces one that is still
    /// running.
    /// </summary>
    public void ReduceAudioOverTime(float timeSpan, float endMultiplier, float startMultiplier = 1) {
        changeSound = true;
        this.timeSpan = 0;
        this.maxTimeSpan = timeSpan;
        this.endMultiplier = endMultiplier;
        this.startMultiplier = startMultiplier;
    }

    private void Awake() {
        source = gameObject.GetComponent<AudioSource>();
        ReduceAudioOverTime(fadeIn, 1, 0.5F);
    }
}

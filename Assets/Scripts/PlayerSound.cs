/*
 * Adds walking, pick-up and throwing clip arrays to SoundPlayer. Each method randomizes the pitch
 * and then plays one random clip from its array, under PlaySpecificClip's distance and volume
 * rules.
 */
using UnityEngine;

public class PlayerSound : SoundPlayer {
    [SerializeField]
    private AudioClip[] walkingSounds;

    [SerializeField]
    private AudioClip[] pickingSounds;

    [SerializeField]
    private AudioClip[] throwingSounds;

    public void PlayWalkingClip() {
        RandomizePitch();
        PlayRandomClipFromList(walkingSounds);
    }

    public void PlayPickingClip() {
        RandomizePitch();
        PlayRandomClipFromList(pickingSounds);
    }

    public void PlayThrowingClip() {
        RandomizePitch();
        PlayRandomClipFromList(throwingSounds);
    }
}

/*
 * Adds an array of menu clicking clips on top of SoundPlayer's playback.
 */
using UnityEngine;

public class MenuSound : SoundPlayer {
    [SerializeField]
    private AudioClip[] clickingSounds;

    public void PlayClickingSound() {
    }
}

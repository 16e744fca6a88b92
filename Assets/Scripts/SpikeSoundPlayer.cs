/*
 * Maps spike sounds to clip indices: extending plays clip 0, and retracting picks a random clip
 * from index 1 up to the last.
 */
using UnityEngine;

public class SpikeSoundPlayer : SoundPlayer {
    private enum SoundType { Extend, Retract };

    private void PlaySoundOfType(SoundType newType) {
        switch (newType) {
            case SoundType.Extend:
                PlayAudioClip(0);
                break;
            case SoundType.Retract:
                PlayRandomClipInRange(1, audioClips.Length - 1);
                break;
        }
    }
}

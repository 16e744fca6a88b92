/*
 * Keeps the static soundVolume (0 to 1) in sync with the slider's 0 to 100 value, loading it
 * before the base Awake draws the bar.
 */
using UnityEngine;

public class VolumeOptions : SoundOptions
{
    public static float soundVolume = 1f;

    protected override void Update()
    {
        base.Update();

        soundVolume = currentValue / 100f;
    }

    protected override void Awake()
    {
        currentValue = soundVolume * 100f;

        base.Awake();
    }
}

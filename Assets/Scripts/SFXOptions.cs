/*
 * Keeps the static sfxVolume (0 to 1) in sync with the slider's 0 to 100 value, loading it before
 * the base Awake draws the bar.
 */
using UnityEngine;

public class SFXOptions : SoundOptions
{
    public static float sfxVolume = 1f;

    protected override void Update()
    {
        base.Update();

        sfxVolume = currentValue / 100f;
    }

    protected override void Awake()
    {
        currentValue = sfxVolume * 100f;

        base.Awake();
    }
}

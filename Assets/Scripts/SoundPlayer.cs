using UnityEngine;

public class SoundPlayer : MonoBehaviour {
    [SerializeField]
    protected AudioClip[] audioClips;

    private AudioSource source;

    public AudioClip[] AudioClips { get { return this.audioClips; } }

    public void PlayAudioClip(int songNumber) {
        if (source == null) {
            // Resolves the AudioSource lazily, so a component added after Awake is still found.
            // Without a source the call does nothing.
            if (gameObject.GetComponent<AudioSource>() == null) { return; } //If it has no AudioSource to play
            source = gameObject.GetComponent<AudioSource>(); // Fix the reference if the object has just spawned.
        }

        // Sounds more than 50 units from the main camera are skipped. This needs an object tagged
        // MainCamera.
        if (Vector3.Distance(this.transform.position, Camera.main.transform.position) > 50) { return; }

        if (songNumber >= 0 && songNumber < audioClips.Length) {
            // One-shot playback can overlap other sounds on the same source; each shot gets a
            // random 80–90% of the SFX volume.
            source.PlayOneShot(audioClips[songNumber],
            SFXOptions.sfxVolume * Random.Range(0.8f, 0.9f));
        } else {
            Debug.LogWarning("Your chosen song is currently not available (the chosen song number was not inside the song-list's bounds). Script on " + this.name);
        }
    }

    public void PlayRandomClipInRange(int startValue, int randomRange) {
        // Random.Range on ints excludes the upper bound, so this picks from startValue to
        // startValue + randomRange − 1.
        PlayAudioClip(Random.Range(startValue, startValue + randomRange));
    }

    public void PlayRandomClip() {
        PlayRandomClipInRange(0, audioClips.Length);
    }

    public void PlaySpecificClip(AudioClip clip) {
        if (source == null) {
            if (gameObject.GetComponent<AudioSource>() == null) { return; } //If it has no AudioSource to play
            source = gameObject.GetComponent<AudioSource>(); // Fix the reference if the object has just spawned.
        }

        if (Vector3.Distance(this.transform.position, Camera.main.transform.position) > 50) { return; }

        source.PlayOneShot(clip, SFXOptions.sfxVolume * Random.Range(0.8f, 0.9f));
    }

    public void PlayRandomClipFromList(AudioClip[] clips) {
        // Throws if clips is empty; the upper bound is exclusive, so every index is valid.
        PlaySpecificClip(clips[Random.Range(0, clips.Length)]);
    }

    public void PlayClip() {
        if (source == null) {
            if (gameObject.GetComponent<AudioSource>() == null) { return; } //If it has no AudioSource to play
            source = gameObject.GetComponent<AudioSource>(); // Fix the reference if the object has just spawned.
        }
        if (!source.isPlaying) {
            // Does nothing while a clip is already playing, so calling this every frame does not
            // restart it.
            source.Play();
        }
    }

    public void StopClip() {
        if (source == null) {
            if (gameObject.GetComponent<AudioSource>() == null) { return; } //If it has no AudioSource to play
            source = gameObject.GetComponent<AudioSource>(); // Fix the reference if the object has just spawned.
        }
        if (source.isPlaying) {
            // Pauses the clip instead of stopping it, so PlayClip resumes where it left off.
            source.Pause();
        }
    }

    public void SetAudioClips(AudioClip[] clips) {
        this.audioClips = clips;
    }

    public void RandomizePitch() {
        // Unlike the play methods, this does not look the source up again, so the pitch stays
        // unchanged until Awake or a play call has set the source.
        if (source == null) { return; }
        // The pitch is drawn from 0.5 to 1.5.
        source.pitch = 1 + Random.Range(-0.5f, 0.5f);
    }

    void Awake() {
        source = gameObject.GetComponent<AudioSource>();
    }
}

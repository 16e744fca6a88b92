using UnityEngine;

/// <summary>
/// Zerstört das Fractured Vase Objekt
/// </summary>
public class FracturedVase : MonoBehaviour
{
    [SerializeField]
    private float activeTime = default;

    // Zerstört das Objekt
    private void DestroyGameObject()
    {
        Destroy(gameObject);
    }

    // Versucht das Objekt zu zerstören nach einer bestimmten Zeit
    private void Start()
    {
        // With activeTime left at zero the shards vanish on the next frame.
        Invoke("DestroyGameObject", activeTime);

        if (gameObject.GetComponent<SoundPlayer>() != null)
        {
            gameObject.GetComponent<SoundPlayer>().PlayAudioClip(0);
        }
    }
}

using UnityEngine;



/// <summary>
/// Skript die ein Game Object nach einer bestimmten Zeit zerstört
/// </summary>
public class ObjectDestroyer : MonoBehaviour
{
    [Range(0f, 5f)]
    [SerializeField]
    private float activeTime = default;

    [SerializeField]
    private bool playSound;

    /// <summary>
    /// Zerstört das Object
    /// </summary>
    private void DestroyGameObject()
    {
        Destroy(gameObject);
    }

    private void Start()
    {

        // activeTime is limited to 0 to 5 seconds in the Inspector.
        Invoke("DestroyGameObject", activeTime);

        // Sound plays only when playSound is set and a SoundPlayer is present.
        if (playSound && gameObject.GetComponent<SoundPlayer>() != null)
        {
            gameObject.GetComponent<SoundPlayer>().PlayAudioClip(0);
        }
    }
}

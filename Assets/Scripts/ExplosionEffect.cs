/*
 * Drives an explosion zone that can follow another object. Anything entering its trigger is set
 * off: vases explode after 0.25 seconds, and pressure plates and targets are force-activated.
 * Start plays clip 0 and stores the parent. After the delay given to InvokeDestroy, that parent is
 * destroyed, and this zone goes with it.
 */
using UnityEngine;

/// <summary>
/// Explosions Logik
/// </summary>
public class ExplosionEffect : MonoBehaviour
{
    [SerializeField]
    private GameObject followingObject = default;

    private GameObject parentObject;

    private void Update()
    {
        if (followingObject != null)
        {
            gameObject.transform.position = followingObject.transform.position;
        }
    }

    // Versucht die Explosions Zone zu zerstören
    public void InvokeDestroy(float time = 0.1f)
    {
        Invoke("DestroyParent", time);
    }

    // Logik, sobald etwas in die Explosions Zone eintritt
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<ExplodingObjectThrowingEffect>() != null)
        {
            other.GetComponent<ExplodingObjectThrowingEffect>().InvokeExplosion(0.25f);
        }

        if (other.GetComponent<PressurePlate>() != null)
        {
            other.GetComponent<PressurePlate>().ForceActivate();
        }

        if (other.GetComponent<Target>() != null)
        {
            other.GetComponent<Target>().ForceActivate();
        }
    }

    // Zerstört das Parent 
    private void DestroyParent()
    {
        Destroy(parentObject);
    }

    // Spielt Sound ab und speichert Parent
    private void Start()
    {
        if (gameObject.GetComponent<SoundPlayer>() != null)
        {
            gameObject.GetComponent<SoundPlayer>().PlayAudioClip(0);
        }

        // Requires a parent transform; parentObject is the object that DestroyParent removes.
        parentObject = gameObject.transform.parent.gameObject;
    }


}

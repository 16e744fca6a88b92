using UnityEngine;

/// <summary>
/// Stachel Trap Skript. Dieses Skript gibt an, wa passieren soll, wenn der Spieler die Stacheln berührt.
/// </summary>
public class Spikes : MonoBehaviour
{
    private ObjectAnimation objectAnimation;

    private bool canDealDamage;

    [Range(0,5)]
    [SerializeField]
    private float damage = 3;

    [Range(0,10)]
    [SerializeField]
    private float downTime = 5; 

    private void ActivateTrap()
    {
        canDealDamage = true;

        ActivateAnimation();

    }

    private void DeactivateTrap()
    {
        canDealDamage = false;

        Invoke("ActivateAnimation", downTime);

    }

    private void ActivateAnimation()
    {
        if (objectAnimation != null)
        {
            objectAnimation.PlayAnimation(!canDealDamage);
        }
    }


    /// <summary>
    /// Überprüft was passiert, wenn der Spieler in den Trigger
    /// (den Collider) tritt.
    /// </summary>
    /// <param name="other">
    /// Ist das spielende Objekt mit dem sich der Trigger berührt.
    /// </param>
    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<Health>() == null || other.GetComponent<Movement>() == null)
        {
            return;
        }

        if(canDealDamage == true)
        {
            other.GetComponent<Health>().TakeDamage(damage, gameObject.transform.position);
        }
    }

    /// <summary>
    /// Überprüft was passiert, solange der Spieler in dem Trigger (Collider)
    /// aktiv ist.
    /// </summary>
    /// <param name="other">
    /// Ist das spielende Objekt mit dem sich der Trigger berührt.
    /// </param>
    private void OnTriggerStay(Collider other)
    {

        if (other.GetComponent<Health>() == null || other.GetComponent<Movement>() == null)
        {
            return;
        }

        if (canDealDamage == true)
        {
            other.GetComponent<Health>().TakeDamage(damage, gameObject.transform.position);
        }
    }

    private void Awake()
    {
        objectAnimation = gameObject.GetComponent<ObjectAnimation>();
    }
}

/*
 * Deals the set damage to any colliding object that has both Health and Movement, passing this
 * object's position as the hit source.
 */
using UnityEngine;

public class HitDamage : MonoBehaviour
{
    [SerializeField]
    private float damage = default;

    private void OnCollisionEnter(Collision other)
    {
        Health playerHealth = other.gameObject.GetComponent<Health>();

        if (playerHealth != null && other.gameObject.GetComponent<Movement>() != null)
        {

            playerHealth.TakeDamage(damage, gameObject.transform.position);
        }
    }
}

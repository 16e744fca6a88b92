/*
 * Handles a thrown vase hitting something. It slows the throw and tries the drop effect, and it
 * breaks the vase only when ResetThrowingValues returns true. Breaking spawns the brokenVase
 * prefab at the vase's position and rotation and plays its particle effect as non-explosive. If
 * canRespawn is set, it asks a VaseRespawn on this object to respawn the vase, then destroys the
 * vase. A pressure plate in the hit object or its children is told to lower its count after 0.1
 * seconds. Subclasses override DestroyVase, PlayParticleEffect and Awake to change how the vase
 * breaks.
 */
using UnityEngine;

/// <summary>
/// Skript wenn man mit der Vase kollidiert.
/// </summary>
public class ObjectThrowingEffect : ThrowingEffect
{

    [SerializeField]
    protected GameObject brokenVase = default;

    protected VaseRespawn respawner;

    [SerializeField]
    protected bool canRespawn = true;


    protected override void OnCollisionEnter(Collision other)
    {
        SlowMovement();
        TryPlayingDropEffect(other.gameObject);

        if (!ResetThrowingValues())
        {
            return;
        }

        ReducePressurePlate(other.gameObject);
        DestroyVase();

    }

    protected override void TryPlayingDropEffect(GameObject other)
    {
        base.TryPlayingDropEffect(other);

        if (particle != null)
        {
            // Runs after the base call has set particle, and puts it 0.35 units up in its local
            // space.
            particle.transform.localPosition = new Vector3(0, 0.35f, 0);
        }
    }

    /// <summary>
    /// Vase wird zerstört inklusive verhalten des Particle Systems
    /// </summary>
    protected virtual void DestroyVase()
    {
        if (brokenVase != null)
        {
            GameObject fracturedVase =
                Instantiate(brokenVase,gameObject.transform.position,
                gameObject.transform.rotation);

            PlayParticleEffect(fracturedVase);
        }

        if (canRespawn)
        {
            StartRespawn();
        }

        Destroy(gameObject);
    }

    protected virtual void PlayParticleEffect(GameObject fracturedVase)
    {
        VaseParticleEffect effect = fracturedVase.GetComponent<VaseParticleEffect>();

        if (effect != null)
        {
            effect.IsExplosiv = false;

            effect.PlayParticleEffect();
        }

        
    }


    protected virtual void Awake()
    {
        respawner = gameObject.GetComponent<VaseRespawn>();
    }

    protected void StartRespawn()
    {
        if (respawner != null)
        {
            respawner.ActivateVaseInTime();
        }
    }

    private void ReducePressurePlate(GameObject collidingObject)
    {
        if (collidingObject.GetComponentInChildren<PressurePlate>() != null)
        {
            collidingObject.GetComponentInChildren<PressurePlate>().ReduceAfterTime(0.1f);
        }
    }

}

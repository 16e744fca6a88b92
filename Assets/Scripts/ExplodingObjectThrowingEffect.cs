using UnityEngine;

/// <summary>
/// Skript wenn man mit der Vase kollidiert.
/// </summary>
public class ExplodingObjectThrowingEffect : ObjectThrowingEffect
{
    [SerializeField]
    private GameObject explosionZone = default;

    public void InvokeExplosion(float invokeTime)
    {
        Invoke("ExplodeObject", invokeTime);
    }

    protected override void OnCollisionEnter(Collision other)
    {
        // Slowing and the drop effect run on every hit, even when the reset check stops the
        // explosion.
        SlowMovement();
        TryPlayingDropEffect(other.gameObject);

        // Without this check any collision would explode the vase, thrown or not.
        if (!ResetThrowingValues())
        {
            return;
        }

        ExplodeObject();
    }

    /// <summary>
    /// Vase wird zerstört inklusive verhalten des Particle Systems
    /// </summary>
    protected override void DestroyVase()
    {
        if (brokenVase != null)
        {
            GameObject fracturedVase =
                Instantiate(brokenVase, gameObject.transform.position,
                gameObject.transform.rotation);

            PlayParticleEffect(fracturedVase);
        }

        if (canRespawn)
        {
            StartRespawn();
        }

        // Deactivated rather than destroyed as in the base class.
        gameObject.SetActive(false);

    }

    protected override void PlayParticleEffect(GameObject fracturedVase)
    {
        VaseParticleEffect effect = fracturedVase.GetComponent<VaseParticleEffect>();

        if (effect != null)
        {
            // Marks the shards as an explosion so the particle effect can tell it apart from a
            // plain break.
            effect.IsExplosiv = true;

            effect.PlayParticleEffect();
        }
    }

    protected override void Awake()
    {
        // Looks for the respawner on a parent, unlike the base class which looks on this object.
        respawner = GetComponentInParent<VaseRespawn>();
    }

    private void ExplodeObject()
    {
        // A vase explodes once: a delayed explosion still pending is dropped.
        CancelInvoke("ExplodeObject");

        // The zone is placed and enabled before the vase is disabled, so it takes the vase's last
        // position.
        ActivateExplosionZone();

        DestroyVase();

    }

    /// <summary>
    /// Aktiviert die Explosions Zone und platzziert diese an die Stelle, an der die Vase gewursen wurde.
    /// </summary>
    private void ActivateExplosionZone()
    {
        if (explosionZone != null)
        {
            explosionZone.transform.position = gameObject.transform.position;

            explosionZone.SetActive(true);

            if (explosionZone.GetComponent<ExplosionEffect>() != null)
            {
                // The zone's parent is removed after one second, so each explosion zone can be
                // used once only.
                explosionZone.GetComponent<ExplosionEffect>().InvokeDestroy(1f);
            }
        }
    }
}

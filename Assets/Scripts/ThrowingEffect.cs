using UnityEngine;

/// <summary>
/// On every object that can be picked up, players included: where Picking carries it, how
/// Throwing launches it, and the drop effect on its first contact after a drop or a throw.
/// </summary>
public class ThrowingEffect : MonoBehaviour
{
    // Where the carrier holds the object; zero stacks it on top of the carrier.
    [SerializeField]
    private Vector3 offset = Vector3.zero;

    [SerializeField]
    private GameObject dropEffect = default;

    protected GameObject particle;

    private bool isDropped;

    private bool isMidAir;

    public Vector3 Offset
    {
        get { return offset; }
    }

    public bool IsDropped
    {
        set { isDropped = value; }
    }

    public bool IsMidAir
    {
        set { isMidAir = value; }
    }

    /// <summary>
    /// Launches the object; gravity is switched back on, since Picking turns it off while carrying.
    /// </summary>
    public void SetThrowingValues(Vector3 velocity)
    {
        Rigidbody body = gameObject.GetComponent<Rigidbody>();

        if (body != null)
        {
            body.useGravity = true;
            body.velocity = velocity;
        }
    }

    protected virtual void OnCollisionEnter(Collision other)
    {
        SlowMovement();
        TryPlayingDropEffect(other.gameObject);
        ResetThrowingValues();
    }

    // Slows the object on every contact: the horizontal speed halves, the fall stays.
    protected void SlowMovement()
    {
        Rigidbody body = gameObject.GetComponent<Rigidbody>();

        if (body != null)
        {
            body.velocity = new Vector3(body.velocity.x * 0.5f, body.velocity.y, body.velocity.z * 0.5f);
        }
    }

    protected virtual void TryPlayingDropEffect(GameObject other)
    {
        // Only the first contact after a drop or a throw plays the effect.
        if (!isDropped && !isMidAir)
        {
            return;
        }

        isDropped = false;

        if (dropEffect != null)
        {
            particle = Instantiate(dropEffect, gameObject.transform);
        }
    }

    /// <summary>
    /// True once after a throw, and clears it.
    /// </summary>
    protected bool ResetThrowingValues()
    {
        if (isMidAir)
        {
            isMidAir = false;
            return true;
        }

        return false;
    }
}

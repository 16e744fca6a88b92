/*
 * Holds hit points for an object and applies damage with knockback and hit animations. For objects
 * that also carry Movement, Update handles death. The first player to reach zero hp is stored in
 * respawn.DeadPlayer and deactivated; if a dead player is already stored, GameOver is called
 * instead. Kill only sets hp to zero and leaves the death handling to the next Update.
 */
using UnityEngine;

public class Health : MonoBehaviour
{
    [SerializeField] float maxHp;
    float hp;
    [SerializeField] float knockBackFactor;
    [SerializeField] Respawn respawn;
    [SerializeField] AnimationChanger[] animationChanger;
    bool hasAnimation;

    public Respawn Respawn
    {
        get { return respawn; }
    }
    public float MaxHp
    {
        get { return maxHp; }
    }
    public float Hp
    {
        get { return hp; }
        set { hp = value; }
    }

    void Update()
    {
        // Objects without Movement are never deactivated here, even at zero hp. Objects with
        // Movement must also carry Picking.
        if (hp <= 0 && gameObject.GetComponent<Movement>() != null)
        {
            gameObject.GetComponent<Picking>().OnPlayerDeath();

            GetComponent<Movement>().IsDabbing = true;
            if (respawn.DeadPlayer == null)
            {
                respawn.DeadPlayer = gameObject;
                gameObject.SetActive(false);
            }
            else
            {
                respawn.GameOver();
                gameObject.SetActive(false);
            }
        }
    }

    public void TakeDamage(float damage, Vector3 hitPosition)
    {
        Hp -= damage;

        if (gameObject.GetComponent<Movement>() != null)
        {
            KnockBack(hitPosition, knockBackFactor);
        }
        // hasAnimation is true only when changers are assigned, so the hit animation plays only if
        // hp is still above zero after this damage. With no changers, the loop runs zero times.
        if (hasAnimation == (hp > 0))
        {
            for (int i = 0; i < animationChanger.Length; ++i)
            {
                animationChanger[i].IsHit = true;
            }
        }
    }

    public void Kill()
    {
        Hp = 0;
    }

    void KnockBack(Vector3 hitPosition, float knockBackFactor)
    {
        // Clamping the hit height to the object's own height means a hit from above gives a purely
        // horizontal push, while a hit from below still has an upward part.
        if (hitPosition.y > gameObject.transform.position.y) hitPosition.y = gameObject.transform.position.y;
        Vector3 knockBackVector = ((gameObject.transform.position - hitPosition).normalized) * knockBackFactor;

        if (gameObject.GetComponent<Movement>() != null)
        {
            gameObject.GetComponent<Movement>().SetKnockBackValues(knockBackVector);
        }
    }

    void Awake()
    {
        hp = maxHp;

        if (animationChanger.Length == 0) hasAnimation = false;
        else hasAnimation = true;
    }


}

/*
 * Pushes walking, holding, hit and dab state into the attached Animator as integer and bool
 * parameters. Each setter stores the value, then has SetAnimation push only that one parameter.
 * Setting IsHit to true also schedules SetHitFalse half a second later, so the hit flag clears
 * itself. Awake must run before any setter, because the animator reference is fetched there.
 */
using UnityEngine;

public class AnimationChanger : MonoBehaviour
{
    Animator animator;
    int walkingState;
    int holdingState;
    bool isHit;
    bool isDabbing;

    public int WalkingState
    {
        set
        {
            walkingState = value;
            // Values above 2 wrap to 0, so 3 becomes 0, while negative values pass through
            // unchanged.
            if (walkingState > 2) walkingState = 0;
            SetAnimation("walkingState");
        }
    }

    public int HoldingState
    {
        set
        {
            holdingState = value;
            if (holdingState > 2) holdingState = 0;
            SetAnimation("holdingState");
        }
    }

    public bool IsHit
    {
        set
        {
            isHit = value;
            // Only true is pushed here; false reaches the animator through SetHitFalse.
            if (isHit)
            {
                SetAnimation("isHit");
            }
        }
    }

    public bool IsDabbing
    {
        set
        {
            isDabbing = value;
            SetAnimation("isDabbing");
        }
    }

    void Awake()
    {
        animator = gameObject.GetComponent<Animator>();
    }

    void SetAnimation(string value)
    {
        switch (value)
        {
            case "walkingState":
                animator.SetInteger("walkingState", walkingState);
                break;
            case "holdingState":
                animator.SetInteger("holdingState", holdingState);
                break;
            case "isHit":
                animator.SetBool("isHit", isHit);
                // Each true hit queues its own reset, so hits within 0.5 seconds stack several
                // pending resets.
                Invoke("SetHitFalse", 0.5f);
                break;
            case "isDabbing":
                animator.SetBool("isDabbing", isDabbing);
                break;
        }
    }


    void SetHitFalse()
    {
        IsHit = false;
        animator.SetBool("isHit", isHit);
    }

    void SetHoldingZero()
    {
        HoldingState = 0;
    }
}

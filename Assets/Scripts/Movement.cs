/*
 * Moves a player character's Rigidbody from per-player input in each FixedUpdate. The step reads
 * the axes, refreshes aiming and ground state, lets TryMove decide whether free walking is
 * allowed, and lets ChangeAnimation pass the result to every AnimationChanger. Being carried, hit,
 * thrown, picking up, aiming, airborne, in the end state or dabbing blocks walking and picks stop,
 * rotate-only or struggle behaviour instead. Other components push state in through the public
 * properties, SetKnockBackValues and collisions. Awake caches sibling components and may replace
 * the inspector input method with the joining menu's choice.
 */
using UnityEngine;

public class Movement : InputManager
{
    [Header("Statics")]
    [SerializeField] AnimationChanger[] animationChanger;

    [Header("Movement variables")]
    [SerializeField] float speed;
    [SerializeField] float gravity;
    [Space]
    [SerializeField] bool canAim;
    [Header("Input Dependencies")]
    [SerializeField] Player player;
    [SerializeField] InputMethod method;
   
    /// <summary>
    /// movement is the velocity written to the body this step. previousMovement feeds the short
    /// glide after input stops.
    /// </summary>
    Vector3 movement = Vector3.zero;
    Vector3 previousMovement = Vector3.zero;
    bool canMove = true;
    Rigidbody body;
    /// <summary>
    /// hadPreviousInput marks whether the last walking step had input, so changes between input and
    /// no input reset walkingTimer. walkingTimer times both the speed ramp and the glide.
    /// </summary>
    bool hadPreviousInput;
    float walkingTimer;
    /// <summary>
    /// timesAPressed counts fresh A presses while carried. aPressedLastFrame lets AButtonDown
    /// detect the press edge.
    /// </summary>
    int timesAPressed;
    bool aPressedLastFrame;
    Picking pickingScript;
    TrajectoryProjection trajectoryScript;
    CharacterParticles walkingParticles;

    bool pickedUp;
    bool isHit;
    bool isThrown;
    bool isPickingUp;
    bool isGrounded;
    bool isAiming;
    bool inEnd;
    bool isDabbing;

    public bool PickedUp
    {
        get { return pickedUp; }
        set
        {
            pickedUp = value;
        }
    }

    public bool IsHit
    {
        // A true value schedules ResetIsHit 0.5 seconds later, so a hit blocks walking for about
        // that long.
        set { isHit = value; if (isHit) { Invoke("ResetIsHit", 0.5f); } }
    }
    public bool IsThrown
    {
        set { isThrown = value; }
    }

    public bool InEnd
    {
        get
        {
            return inEnd;
        }

        set
        {
            inEnd = value;
            // Entering the end state calls Picking's OnPlayerDeath and refreshes movement and
            // animation at once instead of waiting for the next FixedUpdate.
            if (inEnd)
            {
                pickingScript.OnPlayerDeath();
                TryMove();
                ChangeAnimation();
            }
        }
    }
    public bool IsDabbing
    {
        get { return isDabbing; }
        set
        {
            isDabbing = value;

            // Only true refreshes immediately and stops horizontal velocity; false takes effect on
            // the next FixedUpdate.
            if (isDabbing)
            {
                TryMove();
                ChangeAnimation();
            }
        }
    }
    public Player Player
    {
        get { return player; }
    }
    public InputMethod Method
    {
        get { return method; }
    }

    void FixedUpdate()
    {
        // Input is read first so that the checks, TryMove and ChangeAnimation in this step all see
        // the current axes.
        GetAxes(player, method);

        CheckIfAiming();
        CheckIfGrounded();
        TryMove();
        ChangeAnimation();
    }

    public void SetKnockBackValues(Vector3 knockBackVector)
    {
        // Setting IsHit first blocks walking, so TryMove does not replace the knockback velocity
        // with walking velocity during the next half second.
        IsHit = true;
        KnockBack(knockBackVector);
    }

    void CheckIfAiming()
    {
        if (canAim)
        {
            // Only Player1 and Player2 map to a bumper axis; any other value leaves isAiming
            // unchanged.
            switch (player)
            {
                case Player.Player1:
                    isAiming = Input.GetAxisRaw("P1LBumper") > 0.0f;
                    break;
                case Player.Player2:
                    isAiming = Input.GetAxisRaw("P2LBumper") > 0.0f;
                    break;
            }
            if ((trajectoryScript != null && !isAiming) || (pickingScript != null && pickingScript.GrabbedObject == null))
                trajectoryScript.HideProjection();
        }
    }

    void CheckIfGrounded()
    {
        // Losing ground is delayed 0.5 seconds through SetGroundedFalse, so brief gaps do not
        // block walking. Regaining ground is immediate and cancels any pending clear.
        if (isGrounded)
        {
            if (!IsGrounded())
            {
                Invoke("SetGroundedFalse", 0.5f);
            }
            else CancelInvoke("SetGroundedFalse");
        }
        else
        {
            CancelInvoke("SetGroundedFalse");
            if (IsGrounded()) isGrounded = true;
        }
    }
    void ChangeAnimation()
    {
        if (animationChanger == null) return;

        if (canMove)
        {
            for (int i = 0; i < animationChanger.Length; i++)
            {
                // The 0.1 threshold matches NormalizeInput's dead zone, so the walk animation
                // shows only when movement input is accepted.
                if (NormalizeInput().magnitude > 0.1f)
                    animationChanger[i].WalkingState = 1;
                else
                    animationChanger[i].WalkingState = 0;

                animationChanger[i].IsDabbing = false;
            }
        }
        else
        {
            if (inEnd || isDabbing)
            {
                for (int i = 0; i < animationChanger.Length; i++)
                {
                    animationChanger[i].IsDabbing = true;
                    animationChanger[i].WalkingState = 0;
                }
            }
            // This runs after the dab block, so a player who is dabbing and also thrown or carried
            // ends with WalkingState 2.
            if (isThrown || pickedUp)
            {
                for (int i = 0; i < animationChanger.Length; i++)
                {
                    animationChanger[i].WalkingState = 2;
                }
            }
            else if (canAim && isAiming)
            {
                for (int i = 0; i < animationChanger.Length; i++)
                {
                    animationChanger[i].WalkingState = 0;
                }
            }
        }
    }

    void TryMove()
    {
        // Walking is allowed only when the body is grounded and no blocking flag is set. Aiming
        // blocks only when canAim is set.
        canMove = !(pickedUp || isHit || isThrown || isPickingUp || inEnd || (isAiming && canAim) || !isGrounded || isDabbing);
        if (canMove)
        {
            Move();
        }
        else
        {
            ResetMovement();
            // The end state and dabbing return early, so a carried player in those states neither
            // struggles nor rotates.
            if (inEnd || isDabbing)
            {
                StopMovement();
                return;
            }
            // Airborne without being thrown or carried loses horizontal velocity, so the character
            // falls straight down.
            if (!isGrounded && !isThrown && !pickedUp)
            {
                StopMovement();
            }

            if (pickedUp)
            {
                // While carried, fresh A presses count toward breaking free, and the stick still
                // turns the character.
                TryFree();
                Rotate();
            }

            if (canAim && isAiming && !isThrown)
            {
                // When aiming, the character faces the stick, stands still and has Picking draw
                // the throw trajectory.
                Rotate();
                StopMovement();
                if (pickingScript != null) pickingScript.DrawTrajectory();
            }
        }
    }

    bool IsGrounded()
    {
        Vector3 position = gameObject.transform.position;

        RaycastHit hit;
        // Casts five lines from the position: one straight down 1.1 units, and four tilted half a
        // unit forward, back, right and left.
        for (int i = 0; i < 5; i++)
        {
            Vector3 direction = new Vector3(0, -1.1f, 0);
            switch (i)
            {
                case 1:
                    direction += 0.5f * gameObject.transform.forward;
                    break;
                case 2:
                    direction += -0.5f * gameObject.transform.forward;
                    break;
                case 3:
                    direction += 0.5f * gameObject.transform.right;
                    break;
                case 4:
                    direction += -0.5f * gameObject.transform.right;
                    break;
                default:
                    break;
            }

            if (Physics.Linecast(position, position + direction, out hit))
            {
                // A hit counts as ground only if its object carries a BoxCollider and no KillZone,
                // so a kill zone never counts as floor.
                if (hit.collider.gameObject.GetComponent<BoxCollider>() != null
                        && hit.collider.gameObject.GetComponent<KillZone>() == null)
                    return true;
            }
        }
        return false;
    }

    void Move()
    {
        CalculateSpeedVector();

        MovePlayer();
    }

    void ResetMovement()
    {
        // A blocked step ends any glide and stops footsteps, so the next input starts the speed
        // ramp from zero.
        previousMovement = Vector3.zero;
        hadPreviousInput = false;
        walkingTimer = 0;
        if (walkingParticles != null)
            walkingParticles.StopFootsteps();
    }

    void TryFree()
    {
        // After three counted presses, the next call resets the count and calls Drop on the
        // Picking of the object held in this Picking's otherPlayerMovement. Breaking free
        // therefore takes three fresh presses plus one more carried step.
        if (timesAPressed >= 3)
        {
            timesAPressed = 0;
            gameObject.GetComponent<Picking>().otherPlayerMovement.gameObject.GetComponent<Picking>().Drop();
        }
        else if (timesAPressed < 3 && AButtonDown())
        {
            timesAPressed++;
        }
    }

    void Rotate()
    {
        Vector2 direction = NormalizeInput();
        Vector3 playerDirection = Vector3.zero;

        playerDirection += direction.y * speed * CameraSettings.cameraForward;
        playerDirection += direction.x * speed * CameraSettings.cameraRight;

        transform.LookAt(body.transform.position + playerDirection);
    }

    void StopMovement()
    {
        if (body != null)
        {
            // Vertical velocity is kept so that gravity and falls continue.
            body.velocity = new Vector3(0, body.velocity.y, 0);
        }
    }

    void CalculateSpeedVector()
    {
        Vector2 direction = NormalizeInput();
        movement = Vector3.zero;

        // Gravity is applied as a fixed downward velocity, because the body's velocity is
        // overwritten on every walking step.
        movement.y -= gravity;

        if (direction == Vector2.zero)
        {
            // With no input, the last movement is replayed scaled by 1 - walkingTimer for about
            // 0.1 seconds. At a 0.02 second step, the scales run about 0.98, 0.96 and so on down
            // to 0.9, after which previousMovement is cleared.
            if (previousMovement != Vector3.zero)
            {
                if (hadPreviousInput)
                {
                    walkingTimer = 0;
                    hadPreviousInput = false;
                }
                walkingTimer += Time.fixedDeltaTime;
                if (walkingTimer <= 0.1f)
                {
                    movement = (1-walkingTimer) * previousMovement;
                }
                else
                {
                    walkingTimer = 0;
                    previousMovement = Vector3.zero;
                }
            }
            if (walkingParticles != null)
                walkingParticles.StopFootsteps();
            return;
        }

        // The first step with input restarts the timer and starts the walking particle and the
        // footstep loop.
        if (!hadPreviousInput)
        {
            walkingTimer = 0;
            hadPreviousInput = true;
            if (walkingParticles != null)
            {
                walkingParticles.PlayRandomWalkingParticle();
                walkingParticles.StartFootsteps();
            }
                
        }
        
        walkingTimer += Time.fixedDeltaTime;

        // Speed ramps as speed × (0.5 + walkingTimer) while the timer is at most 0.3. The first
        // 0.02 second step gives 0.52 × speed, rising to about 0.8 × speed, and then jumps to full
        // speed. Setting the timer to 1 keeps later steps in the full-speed branch.
        if (previousMovement == Vector3.zero || walkingTimer <= 0.3f)
        {
            movement += direction.y * (speed * (0.5f + walkingTimer)) * CameraSettings.cameraForward;
            movement += direction.x * (speed * (0.5f + walkingTimer)) * CameraSettings.cameraRight;
        }
        else
        {
            walkingTimer = 1;
            movement += direction.y * speed * CameraSettings.cameraForward;
            movement += direction.x * speed * CameraSettings.cameraRight;
        }

        // The stored value includes the gravity part, which the glide then replays as well.
        previousMovement = movement;
    }

    void MovePlayer()
    {
        if (body != null)
        {
            body.velocity = movement;
            // The character faces its horizontal movement only, so gravity does not tilt it.
            transform.LookAt(body.transform.position + new Vector3(movement.x, 0, movement.z));
        }
    }

    bool AButtonDown()
    {
        // Returns true only on the first step the button is held. Holding the button returns false
        // until it is released and pressed again.
        if (aPressedLastFrame)
        {
            aPressedLastFrame = GetAButton(player, method);
            return false;
        }
        aPressedLastFrame = GetAButton(player, method);
        return aPressedLastFrame;
    }

    Vector2 NormalizeInput()
    {
        switch (method)
        {
            case InputMethod.KeyBoard:
                // Keyboard input is scaled to unit length, so diagonals are no faster and any
                // nonzero key input passes. Controller input keeps its analog size above the 0.1
                // dead zone.
                if ((new Vector2(xAxis, yAxis)).normalized.magnitude > 0.1f)
                {
                    return new Vector2(xAxis, yAxis).normalized;
                }
                return Vector2.zero;

            case InputMethod.Controller:
                if ((new Vector2(xAxis, yAxis)).magnitude > 0.1f)
                {
                    return new Vector2(xAxis, yAxis);
                }
                return Vector2.zero;

            default:
                if ((new Vector2(xAxis, yAxis)).magnitude > 0.1f)
                {
                    return new Vector2(xAxis, yAxis);
                }
                return Vector2.zero;

        }
    }

    void KnockBack(Vector3 knockBack)
    {
        // Replaces the whole velocity, including its vertical part.
        body.velocity = knockBack;
    }

    void ResetIsHit()
    {
        isHit = false;
    }
    void ResetIsDabbing()
    {
        isDabbing = false;
    }

    void ChangeIsPickingup()
    {
        // Each call flips the flag, so calls must come in pairs to end the pick-up block.
        isPickingUp = !isPickingUp;
    }

    void SetGroundedFalse()
    {
        isGrounded = false;
    }

    void Awake()
    {
        body = GetComponent<Rigidbody>();
        pickingScript = gameObject.GetComponent<Picking>();
        trajectoryScript = gameObject.GetComponent<TrajectoryProjection>();
        walkingParticles = gameObject.GetComponent<CharacterParticles>();

        // The menu choice replaces the inspector value only when both players have a method other
        // than None.
        if (JoiningMenu.player1InputMethod != InputMethod.None && JoiningMenu.player2InputMethod != InputMethod.None)
        {
            switch (player)
            {
                case Player.Player1:
                    if (JoiningMenu.player1InputMethod == InputMethod.Controller)
                    {
                        method = InputMethod.Controller;
                    }
                    else if (JoiningMenu.player1InputMethod == InputMethod.KeyBoard)
                    {
                        method = InputMethod.KeyBoard;
                    }
                    break;
                case Player.Player2:
                    if (JoiningMenu.player2InputMethod == InputMethod.Controller)
                    {
                        method = InputMethod.Controller;
                    }
                    else if (JoiningMenu.player2InputMethod == InputMethod.KeyBoard)
                    {
                        method = InputMethod.KeyBoard;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Hitting anything while thrown stops all velocity and turns gravity back on; other
        // collisions do nothing here.
        if (isThrown)
        {
            isThrown = false;
            body.velocity = Vector3.zero;
            body.useGravity = true;
        }
    }
}

#region Libraries

using UnityEngine;

#endregion

/// <summary>
/// Drives picking up, dropping and throwing for one player. Pick, Drop and Throw only set state
/// flags and animation holding states; the actual pick happens in TryPickObject and the drop in
/// DropObject, neither of which is called in this class.
/// </summary>
public class Picking : InputManager
{
    #region Inspector
    
    public Movement selfMovement;

    public Movement otherPlayerMovement;

    [SerializeField]
    private float throwingSpeed;

    [SerializeField]
    private float throwingHeight;

    [SerializeField]
    private AnimationChanger[] animationChanger;

    #endregion

    #region Variables

    //For pick object and throw
    private Vector3 offset = Vector3.zero;
    private Throwing throwingScript;
    private ThrowingEffect throwingEffect;
    private TrajectoryProjection trajectory;
    private GameObject grabbedObject;
    private Vector3 grabbedObjectSize;
    private Vector3 newPosition;
    private bool isDropping = false;
    private bool isPicking = false;
    private bool isThrowing = false;

    //For the input
    private bool pickingKeyDown;
    private bool throwingKeyDown;

    #endregion

    #region Getters/Setters

    public AnimationChanger[] AnimationChanger
    {
        get
        {
            return animationChanger;
        }
    }

    public Vector3 Offset
    {
        get
        {
            return offset;
        }
    }

    /// <summary>
    /// The setter only accepts null, so other scripts can release the held object but never assign
    /// a new one.
    /// </summary>
    public GameObject GrabbedObject
    {
        get
        {
            return grabbedObject;
        }
        set
        {
            // Any non-null value is ignored, so the field keeps its current object.
            if (value == null)
            {
                grabbedObject = value;
            }
        }
    }

    public bool IsPicking
    {
        get
        {
            return isPicking;
        }
    }

    public bool IsThrowing
    {
        set
        {
            isThrowing = value;
        }
    }

    #endregion

    #region Memberfunctions

    private void Update()
    {
        //Checks for input
        CheckForInput();

        //Checks if the picking/dropping key was pressed
        TryPickingOrDropping();

        //Adjusts the transform of the object and checks if the Player has thrown the object
        if (grabbedObject != null && !isPicking)
        {
            SetNewTransform();
            TryThrow();
        }
    }

    /// <summary>
    /// Will calculate and show the trajectory of the object that is currently still thrown if a trajectory projection script exists on the player
    /// </summary>
    /// <param name="throwingSpeed"></param> The speed in which the object will be thrown
    /// <param name="throwingHeight"></param> The height into which the object will be thrown
    /// <param name="showTime"></param> The duration of the simulation
    /// <param name="gravity"></param> The current gravity in which the object fails towards its goal
    /// <param name="startingPointX"></param> The position of the grabbedObject, can be used to simulate a different position
    /// <param name="startingPointY"></param> The position of the grabbedObject, can be used to simulate a different position
    /// <param name="startingPointZ"></param> The position of the grabbedObject, can be used to simulate a different position
    public void DrawTrajectory(float throwingSpeed, float throwingHeight, float showTime, float gravity = -9.81f, float startingPointX = 0.0f, float startingPointY = 0.0f, float startingPointZ = 0.0f)
    {
        GameObject hitObject = null;
        RaycastHit hit = new RaycastHit();

        Vector3 position;
        // All three starting coordinates at zero mean "use the held object's position", so a real
        // start exactly at the world origin cannot be simulated.
        if (startingPointX == 0 && startingPointY == 0 && startingPointZ == 0)
        {
            position = grabbedObject.transform.position;
        }
        else
        {
            position = new Vector3(startingPointX, startingPointY, startingPointZ);
        }

        // Same formula as Throwing.ThrowObject uses for the real launch, so the preview matches
        // the throw direction.
        Vector3 velocity = gameObject.transform.forward * throwingSpeed + gameObject.transform.up * throwingHeight;
        Vector3 oldPosition;
        Vector3 simulatedVelocity;
        Vector3 predictPos = Vector3.zero;
        Vector3 impactFaceNormal = Vector3.up;
        Vector3 impactPoint = Vector3.zero;

        // Fixed simulation step of 0.05 seconds, independent of showTime, which is never read.
        float timeStep = 0.05f;

        // Three passes: the start, 0.4 above it, then 0.4 below it (+0.4 then -0.8), so the
        // preview covers the top and bottom of the held object.
        for (int i = 0; i < 3; i++)
        {
            switch(i)
            {
                case 1:
                    position += new Vector3(0, 0.4f, 0);
                    break;
                case 2:
                    position += new Vector3(0, -0.8f, 0);
                    break;
            }

            // Each pass restarts from the launch velocity and its own start point, with no hit.
            hitObject = null;
            simulatedVelocity = velocity;
            oldPosition = Vector3.zero;
            predictPos = position;
            // Stops once the path drops below y = 0 or something is hit.
            while (predictPos.y >= 0 && hitObject == null)
            {
                // Gravity is applied before moving, e.g. with height 5 the first step moves up (5
                // - 0.49) * 0.05, about 0.23.
                simulatedVelocity.y = simulatedVelocity.y + gravity * timeStep;
                oldPosition = predictPos;
                predictPos = predictPos + (simulatedVelocity * timeStep);

                if (Physics.Linecast(oldPosition, predictPos, out hit))
                {
                    hitObject = hit.collider.gameObject;
                    // The held object lies on its own path, so a hit on it is ignored and stepping
                    // goes on.
                    if (hitObject == grabbedObject)
                    {
                        hitObject = null;
                    }
                    else if (impactPoint == Vector3.zero)
                    {
                        impactFaceNormal = hit.normal;
                        impactPoint = hit.point;
                    }
                    else if (Vector3.Distance(grabbedObject.transform.position, impactPoint) > Vector3.Distance(grabbedObject.transform.position, hit.point))
                    {
                        impactFaceNormal = hit.normal;
                        impactPoint = hit.point;
                    }
                }
            }
        }
        
        if (trajectory != null)
        {
            // Zero means nothing was hit, so the marker goes where the last pass ended below
            // ground, with an upward normal.
            if (impactPoint != Vector3.zero)
            {
                trajectory.ShowProjection(impactPoint, impactFaceNormal);
            }
            else
            {
                trajectory.ShowProjection(predictPos, impactFaceNormal);
            }
        }
    }

    /// <summary>
    /// Used to draw a trajectory at the runtime of the game, checks for null and sets default values
    /// </summary>
    public void DrawTrajectory()
    {
        if (grabbedObject == null)
        {
            return;
        }

        // Passes Time.deltaTime as showTime, which the full overload does not use.
        DrawTrajectory(throwingSpeed, throwingHeight, Time.deltaTime);
    }

    /// <summary>
    /// Drops the currently grabbed object
    /// </summary>
    public void Drop()
    {

        // Only one action at a time: no drop while picking, dropping or throwing.
        if (grabbedObject == null || isDropping || isPicking || isThrowing)
        {
            return;
        }

        isDropping = true;
        for (int i = 0; i < animationChanger.Length; i++)
        {
            // Holding state 0 is set here and in every reset path; 1 is set when picking and 2
            // when throwing.
            animationChanger[i].HoldingState = 0;
        }
    }

    /// <summary>
    /// Picks a close range object and sets this Game Object as its owner
    /// </summary>
    public void Pick()
    {
        if (grabbedObject != null || isPicking || isDropping || isThrowing)
        {
            return;
        }

        // Range 1, starting with round 5, so the straight-ahead ray is tried first.
        GameObject nearbyObject = GetLookAtObject(1, 5);
        if (nearbyObject == null || CanGrabObject(nearbyObject) == false)
        {
            return;
        }

        grabbedObject = nearbyObject;
        isPicking = true;
        for (int i = 0; i < animationChanger.Length; i++)
        {
            animationChanger[i].HoldingState = 1;
        }
    }
    
    /// <summary>
    /// Sets up most variables inside the Throwing Script
    /// </summary>
    public void Throw()
    {
        if (grabbedObject == null || isPicking || isDropping || isThrowing)
        {
            return;
        }

        // isThrowing stays true until Throwing.ThrowObject clears it through the IsThrowing
        // setter.
        isThrowing = true;
        for (int i = 0; i < animationChanger.Length; i++)
        {
            animationChanger[i].HoldingState = 2;
        }

        throwingScript.SetUpThrow(throwingSpeed, throwingHeight);
    }

    /// <summary>
    /// Safety measurements for when a Player dies but was still holding an object
    /// </summary>
    public void OnPlayerDeath()
    {
        //Resets every important value that could possibly be still messed up
        for (int i = 0; i < animationChanger.Length; i++)
        {
            animationChanger[i].HoldingState = 0;
        }

        isDropping = false;
        isPicking = false;
        isThrowing = false;
        DropObject();
    }

    /// <summary>
    /// Checks if the key to pick/drop the object was pressed
    /// </summary>
    private void TryPickingOrDropping()
    {
        if (pickingKeyDown)
        {
            // One button toggles: it picks when the hands are empty and drops otherwise.
            if (grabbedObject == null)
            {
                Pick();
            }
            else
            {
                Drop();
            }
        }
    }

    /// <summary>
    /// Sets a new transform to adjust to the Game Object's position
    /// </summary>
    private void SetNewTransform()
    {
        // A zero offset means the object type gives none, so the object is stacked on the player:
        // half the player's height plus half the object's height above the player's centre.
        if (offset == Vector3.zero)
        {
            newPosition = gameObject.transform.position
            + gameObject.transform.up * (gameObject.GetComponent<Renderer>().bounds.size.y / 2)
            + grabbedObject.transform.up * (grabbedObjectSize.y / 2);
        }
        else
        {
            newPosition = gameObject.transform.position + offset;
        }

        grabbedObject.transform.position = newPosition;

        if (grabbedObject.GetComponent<Rigidbody>() != null)
        {
            // Angular velocity is zeroed each frame so the held object does not keep spinning
            // while it follows the player.
            grabbedObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        }
    }

    /// <summary>
    /// If the key for the action was pressed, it will trigger the throw method
    /// </summary>
    private void TryThrow()
    {
        if (throwingKeyDown)
        {
            Throw();
        }
    }


    /// <summary>
    /// Drops the grabbed object, resets all bools and sets all necessary variables back to their original state
    /// </summary>
    private void DropObject()
    {
        if (grabbedObject == null)
        {
            return;
        }

        //Rigidbodies are not _always_ guaranteed to be there
        if (grabbedObject.GetComponent<Rigidbody>() != null)
        {
            // Puts the object at the player's feet, pushed forward by half of each footprint's
            // horizontal diagonal plus half the object's height. E.g. player extents (0.5, 1, 0.5)
            // give a forward push of about 0.35 for the player alone.
            Vector3 dropPosition = gameObject.transform.position;
            Vector3 playerSize = gameObject.GetComponent<Renderer>().bounds.extents;
            dropPosition -= gameObject.transform.up * playerSize.y;
            dropPosition += gameObject.transform.forward * Mathf.Sqrt(playerSize.x * playerSize.x + playerSize.z * playerSize.z) / 2;
            dropPosition += gameObject.transform.up * (grabbedObjectSize.y / 2);
            dropPosition += gameObject.transform.forward * Mathf.Sqrt(grabbedObjectSize.x * grabbedObjectSize.x + grabbedObjectSize.z * grabbedObjectSize.z) / 2;
            grabbedObject.transform.position = dropPosition;

            throwingEffect = null;
        }

        grabbedObject.GetComponent<Rigidbody>().useGravity = true;
        grabbedObject.GetComponent<Collider>().isTrigger = false;

        //Adjust Boolean if this script is attached
        if (grabbedObject.GetComponent<ThrowingEffect>() != null)
        {
            grabbedObject.GetComponent<ThrowingEffect>().IsDropped = true;
        }

        // Players are recognised by name: any object whose name contains "Player" is treated as
        // the other player.
        if (grabbedObject.name.Contains("Player"))
        {
            otherPlayerMovement.PickedUp = false;
        }

        // Clearing isDropping here is what lets Pick run again after a Drop.
        isDropping = false;
        grabbedObject = null;
    }

    /// <summary>
    /// Picks the object, goes through necessary changes and overtakes some values that are important for later
    /// </summary>
    private void PickObject()
    {
        if (grabbedObject == null)
        {
            for (int i = 0; i < animationChanger.Length; i++)
            {
                animationChanger[i].HoldingState = 0;
            }
            return;
        }

        // While held, the object has no gravity and its collider is a trigger, so it does not push
        // the carrier around; DropObject and ThrowObject turn the collider back into a solid one.
        grabbedObject.GetComponent<Rigidbody>().useGravity = false;
        grabbedObject.GetComponent<Collider>().isTrigger = true;
        // The size is captured once at pick time and used later by SetNewTransform and DropObject.
        grabbedObjectSize = grabbedObject.GetComponent<Renderer>().bounds.size;

        throwingEffect = grabbedObject.GetComponent<ThrowingEffect>();
        if (throwingEffect != null)
        {
            // A non-zero offset replaces the stacking rule; offset is never reset, so later picks
            // keep it when the next object has no ThrowingEffect.
            offset = throwingEffect.Offset;
        }

        if (grabbedObject.name.Contains("Player"))
        {
            otherPlayerMovement.PickedUp = true;
        }
    }

    /// <summary>
    /// Tries picking an object and setting isPicking back to false
    /// </summary>
    private void TryPickObject()
    {
        PickObject();
        isPicking = false;
    }

    //Raycast for the looked-at Object
    private GameObject GetLookAtObject(float range, int round = 5)
    {
        Vector3 playerPosition = gameObject.transform.position;
        RaycastHit hit;
        Vector3 rayEnd;

        switch (round)
        {
            case 0:
                rayEnd = (playerPosition + gameObject.transform.forward * range) + new Vector3(0, -0.3f, 0);
                break;
            case 1:
                //50° Deviation
                rayEnd = (playerPosition + (Quaternion.Euler(0, -25, 0) * gameObject.transform.forward) * range);
                break;
            case 2:
                rayEnd = (playerPosition + (Quaternion.Euler(0, 25, 0) * gameObject.transform.forward) * range);
                break;
            case 3:
                //30° Deviation
                rayEnd = (playerPosition + (Quaternion.Euler(0, -15, 0) * gameObject.transform.forward) * range);
                break;
            case 4:
                rayEnd = (playerPosition + (Quaternion.Euler(0, 15, 0) * gameObject.transform.forward) * range);
                break;
            default:
                rayEnd = playerPosition + gameObject.transform.forward * range;
                break;
        }

        if (Physics.Linecast(playerPosition, rayEnd, out hit))
        {
            return hit.collider.gameObject;
        }

        // Round 0 still recurses with -1, which repeats the straight ray once more before
        // returning null.
        if (round >= 0)
        {
            return GetLookAtObject(range, round - 1);
        }

        return null;
    }

    //Checks if the object can be grabbed
    private bool CanGrabObject(GameObject toGrabObject)
    {
        // A player can't be grabbed while they are picking, or while their Movement reports InEnd
        // or IsDabbing.
        if (toGrabObject.GetComponent<Picking>() != null)
        {
            if (toGrabObject.GetComponent<Picking>().IsPicking || toGrabObject.GetComponent<Movement>().InEnd || toGrabObject.GetComponent<Movement>().IsDabbing)
            {
                return false;
            }
        }

        // Only objects carrying ThrowingEffect can be grabbed, players included.
        return toGrabObject.GetComponent<ThrowingEffect>() != null;
    }
    
    /// <summary>
    /// Checks for the given input that was used
    /// </summary>
    private void CheckForInput()
    {
        pickingKeyDown = IsAButtonDown(selfMovement.Player, selfMovement.Method);
        throwingKeyDown = IsBButtonDown(selfMovement.Player, selfMovement.Method);
    }

    #endregion

    #region Mandatory Functions

    private void Awake()
    {
        throwingScript = gameObject.GetComponent<Throwing>();
        trajectory = gameObject.GetComponent<TrajectoryProjection>();
    }

    #endregion
}

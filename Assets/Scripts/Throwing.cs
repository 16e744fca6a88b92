#region Libraries

using UnityEngine;

#endregion

/// <summary>
/// Performs the actual launch for a Picking on the same object. SetUpThrow only stores the speed
/// and height; ThrowObject applies them and is not called in this class.
/// </summary>
public class Throwing : MonoBehaviour
{
    #region Variables

    private AnimationChanger[] animationChanger;
    private Picking pickingScript;
    private GameObject grabbedObject;

    //Throwing stats
    private float throwingSpeed = 0.0f;
    private float throwingHeight = 0.0f;

    #endregion

    #region Getter/Setter

    public GameObject GrabbedObject
    {
        set
        {
            grabbedObject = value;
        }
    }

    #endregion

    #region Memberfunctions

    /// <summary>
    /// Sets all throw variables into this class
    /// </summary>
    /// <param name="throwingSpeed"></param> The speed in which the object will be thrown
    /// <param name="throwingHeight"></param> The height in which the object will be thrown
    public void SetUpThrow(float throwingSpeed, float throwingHeight)
    {
        ResetValues();
        this.throwingSpeed = throwingSpeed;
        this.throwingHeight = throwingHeight;
    }

    /// <summary>
    /// Throws the object, resets the object's variables and sets necessary booleans on other scripts
    /// </summary>
    private void ThrowObject()
    {
        GetGrabbedObject();
        if (grabbedObject == null)
        {
            return;
        }

        // Clears the flag that Picking.Throw set, so picking up is possible again.
        pickingScript.IsThrowing = false;

        //Does not have to have this script since variables can be changed anywhere
        if (grabbedObject.GetComponent<ThrowingEffect>() != null)
        {
            grabbedObject.GetComponent<ThrowingEffect>().IsMidAir = true;
        }
        
        //Throws the object
        Vector3 velocityValue = gameObject.transform.forward * throwingSpeed + gameObject.transform.up * throwingHeight;

        //If this Object is a player, it will make him thrown
        if (grabbedObject.name.Contains("Player"))
        {
            pickingScript.otherPlayerMovement.PickedUp = false;
            pickingScript.otherPlayerMovement.IsThrown = true;
        }
        grabbedObject.GetComponent<Collider>().isTrigger = false;
        if (grabbedObject.GetComponent<ThrowingEffect>() != null)
        {
            grabbedObject.GetComponent<ThrowingEffect>().SetThrowingValues(velocityValue);
        }
        for (int i = 0; i < animationChanger.Length; i++)
        {
            animationChanger[i].HoldingState = 0;
        }

        grabbedObject = null;
        // Releases the object in Picking through the setter that only accepts null.
        pickingScript.GrabbedObject = null;
    }

    /// <summary>
    /// Sets the grabbed object in this script from the object in the picking script
    /// </summary>
    private void GetGrabbedObject()
    {
        grabbedObject = pickingScript.GrabbedObject;
    }

    private void ResetValues()
    {
        throwingSpeed = 0;
        throwingHeight = 0;
    }

    #endregion

    #region Mandatory Functions

    private void Awake()
    {
        pickingScript = gameObject.GetComponent<Picking>();
        if (pickingScript != null)
        {
            // Shares the same animation array as Picking, so both scripts drive the same
            // animators; it stays null if there is no Picking here.
            animationChanger = pickingScript.AnimationChanger;
        }
    }

    #endregion
}

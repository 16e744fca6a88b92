using UnityEngine;

public class ObjectAnimation : MonoBehaviour
{
    Animator anim;
    [SerializeField] string boolName = string.Empty;
    [SerializeField] string intName = string.Empty;
    [SerializeField] string floatName = string.Empty;
    [SerializeField] bool keepOriginalState = true;

    public string BoolName
    {
        set { boolName = value; }
    }
    public string IntName
    {
        set { intName = value; }
    }
    public string FloatName
    {
        set { floatName = value; }
    }

    /**
     *  Overloaded function - 
     *  Switches between the current state of the animation and the inversed state of that animation
     */
    public void PlayAnimation()
    {
        if (boolName != string.Empty)
        {
            anim.SetBool(boolName, !anim.GetBool(boolName));
        }
        if (intName != string.Empty)
        {
            // Toggles 0 and 1; any other value resets to 0.
            switch (anim.GetInteger(intName))
            {
                case (0): anim.SetInteger(intName, 1); break;
                case (1): anim.SetInteger(intName, 0); break;
                default: anim.SetInteger(intName, 0); break;
            }
        }
    }

    /**
     *  Overloaded function - 
     *  Plays the bool variable name in the given direction
     */
    public void PlayAnimation(bool value)
    {
        if (boolName != string.Empty)
        {
            anim.SetBool(boolName, value);
        }
    }

    /**
     *  Overloaded function - 
     *  Plays the integer variable name in the given direction
     */
    public void PlayAnimation(int value)
    {
        if (intName != string.Empty)
        {
            anim.SetInteger(intName, value);
        }
    }

    /**
     *  Overloaded function - 
     *  Plays the float variable name in the given direction
     */
    public void PlayAnimation(float value)
    {
        if (floatName != string.Empty)
        {
            anim.SetFloat(floatName, value);
        }
    }

    void Awake()
    {
        anim = GetComponent<Animator>();

        //Sets the animator to the reverse of the current value. (This means that clicking the "Play" button will play the animation in the correct direction)
        if (anim != null && !keepOriginalState) PlayAnimation(!anim.GetBool(boolName));
    }
}

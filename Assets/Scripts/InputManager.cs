/*
 * Reads button and axis input for one of two players from either a keyboard or a controller, as a
 * base class for components that subclass it. Each Get…(player, method) method maps a player and
 * input method to one fixed key or input-manager axis, and the overloads without those arguments
 * fill them in from the playerType and inputMethod fields. GetInput polls the three buttons and
 * both axes into the protected fields in one call. The IsXDown methods turn a held button into a
 * single-press event through a released flag per button, so they must be polled on every frame to
 * notice the release.
 */
using UnityEngine;

public enum Player
{
    None,
    Player1,
    Player2
}

public enum InputMethod
{
    None,
    KeyBoard,
    Controller
}

public class InputManager : MonoBehaviour
{
    //These are the main things that interest us 99% of the time since they contain the information we need
    protected bool startButton;
    protected bool aButton;
    protected bool bButton;
    protected float xAxis;
    protected float yAxis;
    
    //These are kind of state related, and are not needed as much after the fact
    protected InputMethod inputMethod;
    /// <summary>
    /// Starts as Player.None and inputMethod as InputMethod.None, the enum default, so every
    /// overload that reads these fields returns false or 0 until a subclass assigns both.
    /// </summary>
    protected Player playerType = Player.None;
    /// <summary>
    /// Each flag is shared by every player and method passed to the matching IsXDown method on this
    /// component, and true means the next press counts as new.
    /// </summary>
    protected bool startButtonReleased = true;
    protected bool aButtonReleased = true;
    protected bool bButtonReleased = true;


    //Internal state functions
    protected bool GetStartButton(Player player, InputMethod method)
    {
        // Cheap early exit when none of the four start sources is active; the switch below then
        // picks the one source that belongs to the given player and method, so P2 holding Delete
        // still gives false for Player1.
        if (Input.GetAxisRaw("P1Start") > 0 || Input.GetAxisRaw("P2Start") > 0 || Input.GetKey(KeyCode.T) || Input.GetKey(KeyCode.Delete))
        {
            switch (player)
            {
                case Player.None:
                    return false;

                case Player.Player1:
                    // Player1 uses T on the keyboard or the "P1Start" axis on a controller; only a
                    // value above 0 counts, so a negative axis reading is treated as not pressed.
                    switch (method)
                    {
                        case InputMethod.None:
                            return false;

                        case InputMethod.KeyBoard:
                            if (Input.GetKey(KeyCode.T))
                                return true;
                            else
                                return false;

                        case InputMethod.Controller:
                            if (Input.GetAxisRaw("P1Start") > 0)
                                return true;
                            else
                                return false;

                        default:
                            return false;
                    }

                case Player.Player2:
                    // Player2 uses Delete on the keyboard or the "P2Start" axis.
                    switch (method)
                    {
                        case InputMethod.None:
                            return false;

                        case InputMethod.KeyBoard:
                            if (Input.GetKey(KeyCode.Delete))
                                return true;
                            else
                                return false;

                        case InputMethod.Controller:
                            if (Input.GetAxisRaw("P2Start") > 0)
                                return true;
                            else
                                return false;

                        default:
                            return false;
                    }

                default:
                    return false;
            }
        }
        else
            return false;
    }


    /// <summary>
    /// The three shorter overloads forward to the two-argument form, taking whichever of player or
    /// method is missing from playerType and inputMethod; the same pattern repeats for every button
    /// and axis below.
    /// </summary>
    protected bool GetStartButton()
    {
        return GetStartButton(playerType, inputMethod);
    }


    protected bool GetStartButton(Player player)
    {
        return GetStartButton(player, inputMethod);
    }


    protected bool GetStartButton(InputMethod method)
    {
        return GetStartButton(playerType, method);
    }


    protected bool GetAButton(Player player, InputMethod method)
    {
        // Same structure as GetStartButton: Player1 uses E or "P1A", Player2 uses RightControl or
        // "P2A".
        if (Input.GetAxisRaw("P1A") > 0 || Input.GetAxisRaw("P2A") > 0 || Input.GetKey(KeyCode.E) || Input.GetKey(KeyCode.RightControl))
        {
            switch (player)
            {
                case Player.None:
                    return false;

                case Player.Player1:
                    switch (method)
                    {
                        case InputMethod.None:
                            return false;

                        case InputMethod.KeyBoard:
                            if (Input.GetKey(KeyCode.E))
                                return true;
                            else
                                return false;

                        case InputMethod.Controller:
                            if (Input.GetAxisRaw("P1A") > 0)
                                return true;
                            else
                                return false;

                        default:
                            return false;
                    }

                case Player.Player2:
                    switch (method)
                    {
                        case InputMethod.None:
                            return false;

                        case InputMethod.KeyBoard:
                            if (Input.GetKey(KeyCode.RightControl))
                                return true;
                            else
                                return false;

                        case InputMethod.Controller:
                            if (Input.GetAxisRaw("P2A") > 0)
                                return true;
                            else
                                return false;

                        default:
                            return false;
                    }

                default:
                    return false;
            }
        }
        else
            return false;
    }


    protected bool GetAButton()
    {
        return GetAButton(playerType, inputMethod);
    }


    protected bool GetAButton(Player player)
    {
        return GetAButton(player, inputMethod);
    }


    protected bool GetAButton(InputMethod method)
    {
        return GetAButton(playerType, method);
    }


    protected bool GetBButton(Player player, InputMethod method)
    {
        // Same structure again: Player1 uses Q or "P1B", Player2 uses RightShift or "P2B".
        if (Input.GetAxisRaw("P1B") > 0 || Input.GetAxisRaw("P2B") > 0 || Input.GetKey(KeyCode.Q) || Input.GetKey(KeyCode.RightShift))
        {
            switch (player)
            {
                case Player.None:
                    return false;

                case Player.Player1:
                    switch (method)
                    {
                        case InputMethod.None:
                            return false;

                        case InputMethod.KeyBoard:
                            if(Input.GetKey(KeyCode.Q))
                                return true;
                            else
                                return false;

                        case InputMethod.Controller:
                            if (Input.GetAxisRaw("P1B") > 0)
                                return true;
                            else
                                return false;

                        default:
                            return false;
                    }

                case Player.Player2:
                    switch (method)
                    {
                        case InputMethod.None:
                            return false;

                        case InputMethod.KeyBoard:
                            if (Input.GetKey(KeyCode.RightShift))
                                return true;
                            else
                                return false;

                        case InputMethod.Controller:
                            if (Input.GetAxisRaw("P2B") > 0)
                                return true;
                            else
                                return false;

                        default:
                            return false;
                    }

                default:
                    return false;
            }
        }
        else
            return false;
    }


    protected bool GetBButton()
    {
        return GetBButton(playerType, inputMethod);
    }


    protected bool GetBButton(Player player)
    {
        return GetBButton(player, inputMethod);
    }


    protected bool GetBButton(InputMethod method)
    {
        return GetBButton(playerType, method);
    }


    /// <summary>
    /// Edge detection, traced: frame 1 pressed with the flag true returns true and clears the flag;
    /// frame 2 still held returns false; frame 3 released sets the flag again; frame 4 pressed
    /// returns true once more. Skipping a frame while the button is up hides the release.
    /// </summary>
    protected bool IsStartDown(Player player, InputMethod method)
    {
        if (GetStartButton(player, method))
        {
            if (startButtonReleased)
            {
                startButtonReleased = false;
                return true;
            }
        }
        else
            startButtonReleased = true;

        return false;
    }


    /// <summary>
    /// Same edge detection as IsStartDown, using aButtonReleased.
    /// </summary>
    protected bool IsAButtonDown(Player player, InputMethod method)
    {
        if (GetAButton(player, method))
        {
            if (aButtonReleased)
            {
                aButtonReleased = false;
                return true;
            }
        }
        else
            aButtonReleased = true;

        return false;
    }


    /// <summary>
    /// Same edge detection, using bButtonReleased.
    /// </summary>
    protected bool IsBButtonDown(Player player, InputMethod method)
    {
        if (GetBButton(player, method))
        {
            if (bButtonReleased)
            {
                bButtonReleased = false;
                return true;
            }
        }
        else
            bButtonReleased = true;

        return false;
    }


    /// <summary>
    /// The method is checked first and the player second, the reverse of the button methods; either
    /// one being None gives 0.
    /// </summary>
    protected float GetXAxis(Player player, InputMethod method)
    {
        switch (method)
        {
            case InputMethod.None:
                return 0;

            case InputMethod.KeyBoard:
                switch (player)
                {
                    case Player.None:
                        return 0;

                    case Player.Player1:
                        // Keyboard axes use GetAxisRaw, which skips input smoothing, so a digital
                        // key gives -1, 0 or 1 straight away.
                        return Input.GetAxisRaw("DandA");

                    case Player.Player2:
                        return Input.GetAxisRaw("RightAndLeft");

                    default:
                        return 0;
                }

            case InputMethod.Controller:
                switch (player)
                {
                    case Player.None:
                        return 0;

                    case Player.Player1:
                        // Controller axes use GetAxis, which applies the smoothing set for that
                        // axis, so the value can ramp between -1 and 1.
                        return Input.GetAxis("P1Horizontal");

                    case Player.Player2:
                        return Input.GetAxis("P2Horizontal");

                    default:
                        return 0;
                }

            default:
                return 0;
        }
    }


    protected float GetXAxis()
    {
        return GetXAxis(playerType, inputMethod);
    }


    protected float GetXAxis(Player player)
    {
        return GetXAxis(player, inputMethod);
    }


    protected float GetXAxis(InputMethod method)
    {
        return GetXAxis(playerType, method);
    }


    /// <summary>
    /// Mirrors GetXAxis: Player1 keyboard uses "SandW", Player2 keyboard uses "DownAndUp", and
    /// controllers use "P1Vertical" or "P2Vertical".
    /// </summary>
    protected float GetYAxis(Player player, InputMethod method)
    {
        switch (method)
        {
            case InputMethod.None:
                return 0;

            case InputMethod.KeyBoard:
                switch (player)
                {
                    case Player.None:
                        return 0;

                    case Player.Player1:
                        return Input.GetAxisRaw("SandW");

                    case Player.Player2:
                        return Input.GetAxisRaw("DownAndUp");

                    default:
                        return 0;
                }

            case InputMethod.Controller:
                switch (player)
                {
                    case Player.None:
                        return 0;

                    case Player.Player1:
                        return Input.GetAxis("P1Vertical");

                    case Player.Player2:
                        return Input.GetAxis("P2Vertical");

                    default:
                        return 0;
                }

            default:
                return 0;
        }
    }


    protected float GetYAxis()
    {
        return GetYAxis(playerType, inputMethod);
    }


    protected float GetYAxis(Player player)
    {
        return GetYAxis(player, inputMethod);
    }


    protected float GetYAxis(InputMethod method)
    {
        return GetYAxis(playerType, method);
    }


    //The main methods that inherting classes should use
    protected void GetInput(Player player, InputMethod method)
    {
        // Stores held states, not edges, and leaves the released flags untouched, so it can be
        // called alongside the IsXDown methods without affecting them.
        startButton = GetStartButton(player, method);
        aButton = GetAButton(player, method);
        bButton = GetBButton(player, method);
        GetAxes(player, method);
    }


    protected void GetInput()
    {
        GetInput(playerType, inputMethod);
    }


    protected void GetInput(Player player)
    {
        GetInput(player, inputMethod);
    }


    protected void GetInput(InputMethod method)
    {
        GetInput(playerType, method);
    }


    /// <summary>
    /// Writes both axes into xAxis and yAxis; GetInput calls this, so calling GetAxes on its own
    /// refreshes only the axes and leaves the buttons as they were.
    /// </summary>
    protected void GetAxes(Player player, InputMethod method)
    {
        xAxis = GetXAxis(player, method);
        yAxis = GetYAxis(player, method);
    }


    protected void GetAxes()
    {
        GetAxes(playerType, inputMethod);
    }


    protected void GetAxes(Player player)
    {
        GetAxes(player, inputMethod);
    }


    protected void GetAxes(InputMethod method)
    {
        GetAxes(playerType, method);
    }
}

/*
 * Drives the four-button main menu. Pressing A activates the selected entry: 0 plays, 1 opens
 * options, 2 opens credits and 3 quits; otherwise directional input moves the selection. With
 * Axis.ControlPad, a direction picks the button directly. Both players' keyboard and controller
 * axes are compared, the strongest of the four values wins, and right, left, up and down map to
 * credits, options, play and quit. Other axis modes hand off to MenuBase's own stepping. Awake
 * lowers the input threshold for the pad mode.
 */
#region Libraries

using UnityEngine;

#endregion

public class MainMenu : MenuBase
{
    #region Variables

    //Level That should be loaded
    [SerializeField]
    private string level = "Level 4";
    [SerializeField]
    private bool hasAnimation = true;

    #endregion

    #region Getter

    public string Level
    {
        get
        {
            return level;
        }
    }

    #endregion

    #region Memberfunctions

    private void Update()
    {
        if (CheckAButtonDown())
        {
            ActivateSelected();
        }
        else
        {
            // The selection only changes on frames without an A press, so activating and moving
            // never happen in the same frame.
            CheckChangeSelected(3, axis);
        }
    }

    /// <summary>
    /// Checks what button is selected and execures the associated command
    /// </summary>
    protected override void ActivateSelected()
    {
        switch (selectedButton)
        {
            case 0:
                LoadLevel();
                break;
            case 1:
                LoadMenu(MenuType.OptionsMenu, true, true, hasAnimation);
                break;
            case 2:
                LoadMenu(MenuType.CreditsMenu, true, true, hasAnimation);
                break;
            case 3:
                Quit();
                break;
            default:
                break;
        }
    }

    protected override void CheckChangeSelected(int numOptions, Axis axis = Axis.YAxis, float delay = 0.3f)
    {
        // When neither axis passes its input check, nothing changes and nothing is re-highlighted
        // this frame.
        if (!CheckXAxisInput() && !CheckYAxisInput())
        {
            return;
        }

        if (axis != Axis.ControlPad)
        {
            base.CheckChangeSelected(numOptions, axis, delay);
        }
        else
        {
            // For each player, the device with the larger absolute value on each axis is used, so
            // keyboard and controller can both steer the same player.
            float p1XAxis = GetHigherValue(Axis.XAxis, Player.Player1);
            float p1YAxis = GetHigherValue(Axis.YAxis, Player.Player1);

            float p2XAxis = GetHigherValue(Axis.XAxis, Player.Player2);
            float p2YAxis = GetHigherValue(Axis.YAxis, Player.Player2);

            // For example, p1 at (0.2, -0.9) and p2 at (0.5, 0) resolve to p1's Y axis. Since -0.9
            // is down, selectedButton becomes 3 (quit).
            switch (GetAxisFromInput(p1XAxis, p1YAxis, p2XAxis, p2YAxis))
            {
                case (int)Axis.XAxis:
                    if (p1XAxis > 0)
                    { //Right Pressed
                        selectedButton = 2;
                    }
                    else
                    { //Left Pressed
                        selectedButton = 1;
                    }
                    break;

                case (int)Axis.YAxis:
                    if (p1YAxis > 0)
                    { //Up Pressed
                        selectedButton = 0;
                    }
                    else
                    { //Down Pressed
                        selectedButton = 3;
                    }
                    break;
                case 2:
                    if (p2XAxis > 0)
                    { //Right Pressed
                        selectedButton = 2;
                    }
                    else
                    { //Left Pressed
                        selectedButton = 1;
                    }
                    break;

                case 3:
                    if (p2YAxis > 0)
                    { //Up Pressed
                        selectedButton = 0;
                    }
                    else
                    { //Down Pressed
                        selectedButton = 3;
                    }
                    break;
                default:
                    break;
            }

            // The mapping is absolute, so holding a direction selects the same button again each
            // frame instead of stepping, and no delay applies here.
            HighlightSelectedButton();
        }
    }

    /// <summary>
    /// The keyboard value wins a tie in magnitude; any axis other than X or Y yields 0.
    /// </summary>
    private float GetHigherValue(Axis axis, Player player)
    {
        switch (axis)
        {
            case Axis.XAxis:
                if (Mathf.Abs(GetXAxis(player, InputMethod.Controller)) > Mathf.Abs(GetXAxis(player, InputMethod.KeyBoard)))
                {
                    return GetXAxis(player, InputMethod.Controller);
                }

                return GetXAxis(player, InputMethod.KeyBoard);
            case Axis.YAxis:
                if (Mathf.Abs(GetYAxis(player, InputMethod.Controller)) > Mathf.Abs(GetYAxis(player, InputMethod.KeyBoard)))
                {
                    return GetYAxis(player, InputMethod.Controller);
                }

                return GetYAxis(player, InputMethod.KeyBoard);
        }

        return 0;
    }

    /// <summary>
    /// Each &gt;= comparison prefers X over Y, and player 1 over player 2, when magnitudes are
    /// equal. The winner is then found by value equality, checking p1 X, p1 Y, p2 X and p2 Y in
    /// that order. The result is -1 when none matches, and the caller's switch ignores that.
    /// </summary>
    private int GetAxisFromInput(float p1XInput, float p1YInput, float p2XInput, float p2YInput)
    {
        float rawInput, p1Input, p2Input;
        if (Mathf.Abs(p1XInput) >= Mathf.Abs(p1YInput))
        {
            p1Input = p1XInput;
        }
        else
        {
            p1Input = p1YInput;
        }

        if (Mathf.Abs(p2XInput) >= Mathf.Abs(p2YInput))
        {
            p2Input = p2XInput;
        }
        else
        {
            p2Input = p2YInput;
        }

        if (Mathf.Abs(p1Input) >= Mathf.Abs(p2Input))
        {
            rawInput = p1Input;
        }
        else
        {
            rawInput = p2Input;
        }

        if (rawInput == p1XInput)
        {
            return (int)Axis.XAxis;
        }
        else if (rawInput == p1YInput)
        {
            return (int)Axis.YAxis;
        }
        else if (rawInput == p2XInput)
        {
            return 2;
        }
        else if (rawInput == p2YInput)
        {
            return 3;
        }

        return -1;
    }

    /// <summary>
    /// Loads the level 
    /// </summary>
    private void LoadLevel()
    {
        // Does nothing when neither this object nor a parent carries PreloadChosenLevel; the level
        // field is not passed to it.
        if (GetComponentInParent<PreloadChosenLevel>() != null)
        {
            GetComponentInParent<PreloadChosenLevel>().LoadControls();
        }
    }

    /// <summary>
    /// Closes the game, deactivated for editor
    /// </summary>
    private void Quit()
    {
        // Application.Quit has no effect inside the editor, so the call is skipped there.
        if (Application.isEditor)
        {
            return;
        }

        Application.Quit();
    }

    #endregion

    #region Mandatory Functions

    protected override void Awake()
    {
        base.Awake();

        // Applied after base.Awake, so it overrides any value set there.
        if (axis == Axis.ControlPad)
        {
            inputThreshhold = 0.25f;
        }
    }

    #endregion
}

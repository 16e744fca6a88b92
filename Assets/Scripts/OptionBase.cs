/*
 * Base for option widgets that react to horizontal input from both players and both input methods,
 * but only after the parent menu marks them selected through IsSelected. GetValueChange turns the
 * combined horizontal input into a per-call step of +1, -1 or 0.
 */
using UnityEngine;

public class OptionBase : InputManager
{
	protected bool isSelected;
	/// <summary>
	/// Starts at 0, so any nonzero push counts until a subclass sets its own value in Awake.
	/// </summary>
	protected float inputThreshhold;

	public bool IsSelected
	{
		set
		{
			isSelected = value;
		}
	}

    protected bool HasXAxisInput()
    {
        return
        (
                Mathf.Abs(GetXAxis(Player.Player1, InputMethod.Controller)) > inputThreshhold ||
                Mathf.Abs(GetXAxis(Player.Player1, InputMethod.KeyBoard)) > inputThreshhold ||
                Mathf.Abs(GetXAxis(Player.Player2, InputMethod.Controller)) > inputThreshhold ||
                Mathf.Abs(GetXAxis(Player.Player2, InputMethod.KeyBoard)) > inputThreshhold
        );
    }

    /// <summary>
    /// If one source pushes right and another pushes left, both flags are set and the result is 0;
    /// otherwise a push gives +1 or -1 on every call while held.
    /// </summary>
    protected float GetValueChange()
    {
        bool valueIsGreater =
        (
                GetXAxis(Player.Player1, InputMethod.Controller) > inputThreshhold ||
                GetXAxis(Player.Player1, InputMethod.KeyBoard) > inputThreshhold ||
                GetXAxis(Player.Player2, InputMethod.Controller) > inputThreshhold ||
                GetXAxis(Player.Player2, InputMethod.KeyBoard) > inputThreshhold
        );

        bool valueIsSmaller =
        (
                GetXAxis(Player.Player1, InputMethod.Controller) < -inputThreshhold ||
                GetXAxis(Player.Player1, InputMethod.KeyBoard) < -inputThreshhold ||
                GetXAxis(Player.Player2, InputMethod.Controller) < -inputThreshhold ||
                GetXAxis(Player.Player2, InputMethod.KeyBoard) < -inputThreshhold
        );

        float returnValue = 0f;
        float valuePerTick = 1f;

        if (valueIsGreater)
        {
            returnValue += valuePerTick;
        }
        if (valueIsSmaller)
        {
            returnValue -= valuePerTick;
        }

        return returnValue;
    }
}

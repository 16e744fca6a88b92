/*
 * Gives menus shared stick-driven navigation and press-edge detection for two players, each using
 * controller and keyboard, on top of the InputManager axis and button reads. Subclasses call
 * CheckChangeSelected once per frame; it checks whether any source is pushed on the chosen axis,
 * lets each player step the shared selectedButton index, and then redraws the highlight over the
 * direct children of this transform. Holding a direction repeats through per-player latches that
 * Invoke clears after a delay. The button checks keep one stored state per check, so each should
 * run once per frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks which axis drives navigation; only XAxis and YAxis are handled by the selection code, so
/// ControlPad and None move nothing.
/// </summary>
public enum Axis
{
    XAxis = 0,
    YAxis = 1,
    ControlPad,
    None
}

public class MenuBase : InputManager
{
    /// <summary>
    /// Child index of the highlighted entry, shared by both players; navigation moves it, and
    /// subclasses read it to decide what to activate.
    /// </summary>
    protected int selectedButton;

    /// <summary>
    /// Per-player direction latches: a step sets one, and ResetPlayer1/ResetPlayer2 clear both
    /// after the delay or when the axis is released; while a latch is set, further steps in that
    /// direction are blocked.
    /// </summary>
    private bool player1up;
    private bool player1down;
    private bool player2up;
    private bool player2down;

    /// <summary>
    /// Compared against axis values so small stick drift counts as no input; a value must be
    /// strictly beyond it to register.
    /// </summary>
    [SerializeField]
    protected float inputThreshhold = 0.15f;

    /// <summary>
    /// Axis that subclasses pass to CheckChangeSelected; stays None, which moves nothing, until set
    /// in the inspector or through the Axis property.
    /// </summary>
    [SerializeField]
    protected Axis axis = Axis.None;

    /// <summary>
    /// Each of these holds whether its button or buttons were down at the previous call of the
    /// matching Check method.
    /// </summary>
    private bool aDownLastCall = true; // default value to prevent first frame press
    private bool p1ADownLastCall = true; // default value to prevent first frame press
    private bool p2ADownLastCall = true; // default value to prevent first frame press
    private bool bDownLastCall = true; // default value to prevent first frame press
    private bool p2BDownLastCall = true; // default value to prevent first frame press
    private bool p1BDownLastCall = true; // default value to prevent first frame press
    private bool startDownLastCall = true; // default value to prevent first frame press
    private bool p1StartDownLastCall = true; // default value to prevent first frame press
    private bool p2StartDownLastCall = true; // default value to prevent first frame press

	/// <summary>
	/// Write-only and set-once: it assigns only while the field is still None, so an inspector
	/// value or the first assignment wins and later sets are ignored.
	/// </summary>
	public Axis Axis
	{
		set
		{
			if (this.axis == Axis.None)
			{
				this.axis = value;
			}
		}
	}

	/// <summary>
	/// numOptions is the highest index the selection may reach, not a count; delay is the
	/// hold-repeat interval in seconds.
	/// </summary>
	protected virtual void CheckChangeSelected(int numOptions, Axis axis = Axis.YAxis, float delay = 0.3f)
    {
        // On XAxis or YAxis with no source past the threshold, pending resets are cancelled and
        // both latches cleared at once, so the next push steps immediately instead of waiting out
        // the delay; ControlPad and None skip this, and the player methods then do nothing.
        switch (axis)
        {
            case Axis.XAxis:
                if (!this.CheckXAxisInput())
                {
                    this.CancelInvoke("ResetPlayer1");
                    this.CancelInvoke("ResetPlayer2");
                    this.ResetPlayer1();
                    this.ResetPlayer2();
                    return;
                }
                break;
            case Axis.YAxis:
                if (!this.CheckYAxisInput())
                {
                    this.CancelInvoke("ResetPlayer1");
                    this.CancelInvoke("ResetPlayer2");
                    this.ResetPlayer1();
                    this.ResetPlayer2();
                    return;
                }
                break;
            default:
                break;
        }

        // Player 1 runs before player 2 with separate latches, so both players pushing the same
        // way in one frame move the selection two steps.
        Player1SelectedChanges(numOptions, axis, delay);
        Player2SelectedChanges(numOptions, axis, delay);

        // The highlight is redrawn on every call, even when nothing moved.
        HighlightSelectedButton();
    }

    /// <summary>
    /// Base behaviour only plays a random clip when a SoundPlayer is on this object; OptionsMenu
    /// overrides it without calling this.
    /// </summary>
    protected virtual void ActivateSelected()
    {
        if (gameObject.GetComponent<SoundPlayer>() != null)
        {
            gameObject.GetComponent<SoundPlayer>().PlayRandomClip();
        }
    }

    protected virtual void HighlightSelectedButton()
    {
        GameObject child;

        // First pass resets every direct child to its original sprite and to gray text (50/255 on
        // each channel), clearing any earlier highlight.
        for (int i = 0; i < transform.childCount; i++)
        {
            child = transform.GetChild(i).gameObject;

            if (child.GetComponent<Image>() != null && child.GetComponent<SpriteChanger>() != null)
            {
                child.GetComponent<Image>().sprite = child.GetComponent<SpriteChanger>().OriginalImage;
            }
            if (child.GetComponent<Text>() != null)
            {
                child.GetComponent<Text>().color = new Color(50f / 255f, 50f / 255f, 50f / 255f);
            }
        }

        // When selectedButton is past the last child, every entry stays unlit.
        if (selectedButton < transform.childCount)
        {
            child = transform.GetChild(selectedButton).gameObject;

            if (child.GetComponent<Image>() != null && child.GetComponent<SpriteChanger>() != null)
            {
                child.GetComponent<Image>().sprite = child.GetComponent<SpriteChanger>().HooveredImage;
            }
            if (child.GetComponent<Text>() != null)
            {
                child.GetComponent<Text>().color = new Color(0, 140f / 255f, 255f / 255f);
            }
        }
    }

    /// <summary>
    /// GetComponentInParent searches this object and then its ancestors; with no MenuManager found,
    /// nothing happens.
    /// </summary>
    protected virtual void LoadMenu(MenuType type, bool playTransitionSound, bool playClickingSound, bool playAnimation)
    {
        if (GetComponentInParent<MenuManager>() != null)
        {
            GetComponentInParent<MenuManager>().LoadMenu(type, playTransitionSound, playClickingSound, playAnimation);
        }
    }

    /// <summary>
    /// True when any of the four sources is pushed past the threshold in either direction.
    /// </summary>
    protected bool CheckXAxisInput()
    {
        return
        (
              Mathf.Abs(GetXAxis(Player.Player1, InputMethod.Controller)) > inputThreshhold ||
              Mathf.Abs(GetXAxis(Player.Player1, InputMethod.KeyBoard)) > inputThreshhold ||
              Mathf.Abs(GetXAxis(Player.Player2, InputMethod.Controller)) > inputThreshhold ||
              Mathf.Abs(GetXAxis(Player.Player2, InputMethod.KeyBoard)) > inputThreshhold
        );
    }

    protected bool CheckYAxisInput()
    {
        return 
		(
			  Mathf.Abs(GetYAxis(Player.Player1, InputMethod.Controller)) > inputThreshhold ||
			  Mathf.Abs(GetYAxis(Player.Player1, InputMethod.KeyBoard)) > inputThreshhold ||
			  Mathf.Abs(GetYAxis(Player.Player2, InputMethod.Controller)) > inputThreshhold ||
			  Mathf.Abs(GetYAxis(Player.Player2, InputMethod.KeyBoard)) > inputThreshhold
		);
    }

    /// <summary>
    /// Returns true only on the call where the combined state of all four sources goes from up to
    /// down: pressed across three frames after a release, it gives true, false, false. The state
    /// updates on every call, so a second call in the same frame returns false.
    /// </summary>
    protected bool CheckAButtonDown()
    {
        if (aDownLastCall == false)
        {
            aDownLastCall =
            (
                  GetAButton(Player.Player1, InputMethod.Controller) ||
                  GetAButton(Player.Player1, InputMethod.KeyBoard) ||
                  GetAButton(Player.Player2, InputMethod.Controller) ||
                  GetAButton(Player.Player2, InputMethod.KeyBoard)
            );

            return aDownLastCall;
        }

        // The previous call saw the button down: store the current state and report nothing, so a
        // held button does not repeat.
        aDownLastCall =
        (
              GetAButton(Player.Player1, InputMethod.Controller) ||
              GetAButton(Player.Player1, InputMethod.KeyBoard) ||
              GetAButton(Player.Player2, InputMethod.Controller) ||
              GetAButton(Player.Player2, InputMethod.KeyBoard)
        );

        return false;
    }

    /// <summary>
    /// Per-player edge detection with its own state, separate from the combined check, so mixing
    /// both overloads on one press can report it twice. InputMethod.None returns false without
    /// touching the stored state.
    /// </summary>
    protected bool CheckAButtonDown(Player player, InputMethod method)
    {
        if (method == InputMethod.None) { return false; }

        switch (player)
        {
            case Player.Player1:
                if (p1ADownLastCall == false)
                {
                    p1ADownLastCall = GetAButton(player, method);
                    return p1ADownLastCall;
                }

                p1ADownLastCall = GetAButton(player, method);
                return false;

            case Player.Player2:
                if (p2ADownLastCall == false)
                {
                    p2ADownLastCall = GetAButton(player, method);
                    return p2ADownLastCall;
                }

                p2ADownLastCall = GetAButton(player, method);
                return false;
            default:
                return false;
        }
    }

    /// <summary>
    /// Same edge detection as CheckAButtonDown, applied to the B button with its own stored state.
    /// </summary>
    protected bool CheckBButtonDown()
    {
        if (bDownLastCall == false)
        {
            bDownLastCall =
            (
                  GetBButton(Player.Player1, InputMethod.Controller) ||
                  GetBButton(Player.Player1, InputMethod.KeyBoard) ||
                  GetBButton(Player.Player2, InputMethod.Controller) ||
                  GetBButton(Player.Player2, InputMethod.KeyBoard)
            );

            return bDownLastCall;
        }

        bDownLastCall =
        (
              GetBButton(Player.Player1, InputMethod.Controller) ||
              GetBButton(Player.Player1, InputMethod.KeyBoard) ||
              GetBButton(Player.Player2, InputMethod.Controller) ||
              GetBButton(Player.Player2, InputMethod.KeyBoard)
        );

        return false;
    }

    /// <summary>
    /// Mirrors the per-player A overload for B, using p1BDownLastCall and p2BDownLastCall.
    /// </summary>
    protected bool CheckBButtonDown(Player player, InputMethod method)
    {
        if (method == InputMethod.None) { return false; }

        switch (player)
        {
            case Player.Player1:
                if (p1BDownLastCall == false)
                {
                    p1BDownLastCall = GetBButton(player, method);
                    return p1BDownLastCall;
                }

                p1BDownLastCall = GetBButton(player, method);
                return false;

            case Player.Player2:
                if (p2BDownLastCall == false)
                {
                    p2BDownLastCall = GetBButton(player, method);
                    return p2BDownLastCall;
                }

                p2BDownLastCall = GetBButton(player, method);
                return false;

            default:
                return false;
        }
    }

    /// <summary>
    /// Same edge detection as CheckAButtonDown, applied to the Start button.
    /// </summary>
    protected bool CheckStartButtonDown()
    {
        if (startDownLastCall == false)
        {
            startDownLastCall =
            (
                  GetStartButton(Player.Player1, InputMethod.Controller) ||
                  GetStartButton(Player.Player1, InputMethod.KeyBoard) ||
                  GetStartButton(Player.Player2, InputMethod.Controller) ||
                  GetStartButton(Player.Player2, InputMethod.KeyBoard)
            );

            return startDownLastCall;
        }

        startDownLastCall =
        (
              GetStartButton(Player.Player1, InputMethod.Controller) ||
              GetStartButton(Player.Player1, InputMethod.KeyBoard) ||
              GetStartButton(Player.Player2, InputMethod.Controller) ||
              GetStartButton(Player.Player2, InputMethod.KeyBoard)
        );

        return false;
    }

    /// <summary>
    /// Mirrors the per-player A overload for Start, with its own per-player fields.
    /// </summary>
    protected bool CheckStartButtonDown(Player player, InputMethod method)
    {
        if (method == InputMethod.None) { return false; }

        switch (player)
        {
            case Player.Player1:
                if (p1StartDownLastCall == false)
                {
                    p1StartDownLastCall = GetStartButton(player, method);
                    return p1StartDownLastCall;
                }

                p1StartDownLastCall = GetStartButton(player, method);
                return false;

            case Player.Player2:
                if (p2StartDownLastCall == false)
                {
                    p2StartDownLastCall = GetStartButton(player, method);
                    return p2StartDownLastCall;
                }

                p2StartDownLastCall = GetStartButton(player, method);
                return false;

            default:
                return false;
        }
    }

    /// <summary>
    /// Lights the initial selection before the first frame, so the menu does not appear
    /// unhighlighted until input arrives.
    /// </summary>
    protected virtual void Awake()
    {
        HighlightSelectedButton();
    }

    /// <summary>
    /// On XAxis, negative moves to the previous entry and positive to the next; on YAxis, positive
    /// moves to the previous entry and negative to the next. It decrements only above 0 and
    /// increments only below numOptions, so with numOptions 4 the index ranges from 0 to 4.
    /// </summary>
    private void Player1SelectedChanges(int numOptions, Axis axis = Axis.YAxis, float delay = 0.3f)
    {
        switch (axis)
        {
            case Axis.XAxis:
                if (GetXAxis(Player.Player1, InputMethod.Controller) < -inputThreshhold ||
                    GetXAxis(Player.Player1, InputMethod.KeyBoard) < -inputThreshhold)
                {
                    // Each step sets the latch and schedules a reset after delay. Holding the
                    // stick with delay 0.3 steps once and then again roughly every 0.3 s, as
                    // ResetPlayer1 clears the latch; CancelInvoke first keeps a single pending
                    // reset.
                    if (player1up == false && selectedButton > 0)
                    {
                        selectedButton--;
                        player1up = true;
                        // Clearing the opposite latch lets a reversed push step at once, without
                        // waiting for the reset.
                        player1down = false;

                        CancelInvoke("ResetPlayer1");
                        Invoke("ResetPlayer1", delay);
                    }
                }
                if (GetXAxis(Player.Player1, InputMethod.Controller) > inputThreshhold ||
                    GetXAxis(Player.Player1, InputMethod.KeyBoard) > inputThreshhold)
                {
                    if (player1down == false && selectedButton < numOptions)
                    {
                        selectedButton++;
                        player1up = false;
                        player1down = true;

                        CancelInvoke("ResetPlayer1");
                        Invoke("ResetPlayer1", delay);
                    }
                }
                break;
            case Axis.YAxis:
                if (GetYAxis(Player.Player1, InputMethod.Controller) > inputThreshhold ||
                    GetYAxis(Player.Player1, InputMethod.KeyBoard) > inputThreshhold)
                {
                    if (player1up == false && selectedButton > 0)
                    {
                        selectedButton--;
                        player1up = true;
                        player1down = false;

                        CancelInvoke("ResetPlayer1");
                        Invoke("ResetPlayer1", delay);
                    }
                }
                if (GetYAxis(Player.Player1, InputMethod.Controller) < -inputThreshhold ||
                    GetYAxis(Player.Player1, InputMethod.KeyBoard) < -inputThreshhold)
                {
                    if (player1down == false && selectedButton < numOptions)
                    {
                        selectedButton++;
                        player1up = false;
                        player1down = true;

                        CancelInvoke("ResetPlayer1");
                        Invoke("ResetPlayer1", delay);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Mirror of Player1SelectedChanges for player 2, with its own latches and ResetPlayer2.
    /// </summary>
    private void Player2SelectedChanges(int numOptions, Axis axis = Axis.YAxis, float delay = 0.3f)
    {
        switch (axis)
        {
            case Axis.XAxis:
                if (GetXAxis(Player.Player2, InputMethod.Controller) < -inputThreshhold ||
                    GetXAxis(Player.Player2, InputMethod.KeyBoard) < -inputThreshhold)
                {
                    if (player2up == false && selectedButton > 0)
                    {
                        selectedButton--;
                        player2up = true;
                        player2down = false;

                        CancelInvoke("ResetPlayer2");
                        Invoke("ResetPlayer2", delay);
                    }
                }
                if (GetXAxis(Player.Player2, InputMethod.Controller) > inputThreshhold ||
                    GetXAxis(Player.Player2, InputMethod.KeyBoard) > inputThreshhold)
                {
                    if (player2down == false && selectedButton < numOptions)
                    {
                        selectedButton++;
                        player2up = false;
                        player2down = true;

                        CancelInvoke("ResetPlayer2");
                        Invoke("ResetPlayer2", delay);
                    }
                }
                break;
            case Axis.YAxis:
                if (GetYAxis(Player.Player2, InputMethod.Controller) > inputThreshhold ||
                    GetYAxis(Player.Player2, InputMethod.KeyBoard) > inputThreshhold)
                {
                    if (player2up == false && selectedButton > 0)
                    {
                        selectedButton--;
                        player2up = true;
                        player2down = false;

                        CancelInvoke("ResetPlayer2");
                        Invoke("ResetPlayer2", delay);
                    }
                }
                if (GetYAxis(Player.Player2, InputMethod.Controller) < -inputThreshhold ||
                    GetYAxis(Player.Player2, InputMethod.KeyBoard) < -inputThreshhold)
                {
                    if (player2down == false && selectedButton < numOptions)
                    {
                        selectedButton++;
                        player2up = false;
                        player2down = true;

                        CancelInvoke("ResetPlayer2");
                        Invoke("ResetPlayer2", delay);
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Called by name through Invoke and CancelInvoke strings, so renaming it would leave those
    /// calls pointing at nothing.
    /// </summary>
    private void ResetPlayer1()
    {
        player1up = false;
        player1down = false;
    }

    private void ResetPlayer2()
    {
        player2up = false;
        player2down = false;
    }
}

/*
 * Runs the two-player join screen. Until both players have joined, each frame it polls each
 * player's A button on keyboard and controller, hides that player's join button and lights their
 * particles. Once both have joined, it hides the start text and particles a single time and then
 * opens the main menu after delayTime through Invoke. Each player's chosen input method is kept in
 * a static field, so it outlives this object. Start checks those fields and, when both are set,
 * opens the credits menu instead of waiting for players to join.
 */
#region Libraries

using UnityEngine;

#endregion

public class JoiningMenu : MenuBase
{
    #region Variables

    //Saves the input method of the players
    public static InputMethod player1InputMethod;

    public static InputMethod player2InputMethod;

    //Player Join Buttons
    [SerializeField]
    private GameObject player1Button;

    [SerializeField]
    private GameObject player2Button;

    [SerializeField]
    private GameObject[] player1Particles;

    [SerializeField]
    private GameObject[] player2Particles;

    [SerializeField]
    private GameObject startText;
    
    [SerializeField]
    private bool hasAnimation;

    //If Players joined
    private bool player1Joined = false;
    private bool player2Joined = false;

    //Bool for waiting
    private bool invokeStarted = false;

    /// <summary>
    /// Seconds between both players joining and the main menu opening, limited to 0 to 2.5 in the
    /// Inspector.
    /// </summary>
    [Range(0f, 2.5f)]
    [SerializeField]
    private float delayTime = 0.5f;

    #endregion

    #region Memberfunctions

    private void Update()
    {
        if (!HaveBothPlayersJoined())
        {
            TryJoining();

            TryDeactivatingJoiningButtons();

            TryActivatingParticles();
        }
        else if (!invokeStarted)
        {
            invokeStarted = true;
            TryDeactivingStartText();
            TryDeactivatingParticles();
            // Invoke finds ActivateMainMenu by its name as a string, so renaming that method
            // breaks this call without a compile error.
            Invoke("ActivateMainMenu", delayTime);
        }
    }

    //Checks _by player_ if the AButton/Enter Key was pressed
    private void TryJoining()
    {
        if (!player1Joined)
        {
            // A player joins on the frame A goes down on either device. Once joined, this block is
            // skipped, so the recorded input method stops changing.
            player1Joined = CheckAButtonDown(Player.Player1, InputMethod.KeyBoard) || CheckAButtonDown(Player.Player1, InputMethod.Controller);

            // The method comes from the held state, and the controller wins when both devices hold
            // A in the same frame.
            if (GetAButton(Player.Player1, InputMethod.Controller))
            {
                player1InputMethod = InputMethod.Controller;
            }
            else if (GetAButton(Player.Player1, InputMethod.KeyBoard))
            {
                player1InputMethod = InputMethod.KeyBoard;
            }
        }

        if (!player2Joined)
        {
            player2Joined = CheckAButtonDown(Player.Player2, InputMethod.KeyBoard) || CheckAButtonDown(Player.Player2, InputMethod.Controller);

            if (GetAButton(Player.Player2, InputMethod.Controller))
            {
                player2InputMethod = InputMethod.Controller;
            }
            else if (GetAButton(Player.Player2, InputMethod.KeyBoard))
            {
                player2InputMethod = InputMethod.KeyBoard;
            }
        }
    }

    //Deactivates the Joining Buttons if a Player joined
    private void TryDeactivatingJoiningButtons()
    {
        if (player1Button != null)
        {
            player1Button.SetActive(!player1Joined);
        }
        //Deactivates the Joining Button
        if (player2Button != null)
        {
            player2Button.SetActive(!player2Joined);
        }
    }

    //Activates the Border Logo if the Player joined
    private void TryActivatingParticles()
    {
        // Only inactive particles are touched, so a joined player's particles are switched on and
        // never switched off here; TryDeactivatingParticles does that once both have joined.
        for (int i = 0; i < player1Particles.Length; i++)
        {
            if (!player1Particles[i].activeInHierarchy)
            {
                player1Particles[i].SetActive(player1Joined);
            }
        }

        for (int i = 0; i < player2Particles.Length; i++)
        {
            if (!player2Particles[i].activeInHierarchy)
            {
                player2Particles[i].SetActive(player2Joined);
            }
        }
    }

    //Deactivates the startText if both players joined
    private void TryDeactivingStartText()
    {
        if (startText != null)
        {
            startText.SetActive(false);
        }
    }

    //Deactivates the Border Logo if both players joined
    private void TryDeactivatingParticles()
    {
        for (int i = 0; i < player1Particles.Length; i++)
        {
            if (player1Particles[i].activeInHierarchy)
            {
                player1Particles[i].SetActive(false);
            }
        }

        for (int i = 0; i < player2Particles.Length; i++)
        {
            if (player2Particles[i].activeInHierarchy)
            {
                player2Particles[i].SetActive(false);
            }
        }
    }

    private void ActivateMainMenu()
    {
        LoadMenu(MenuType.MainMenu, false, false, hasAnimation);
    }

    /// <summary>
    /// Only called from Start; opens the credits with the transition sound and animation, but no
    /// click.
    /// </summary>
    private void ActivateCredits()
    {
        LoadMenu(MenuType.CreditsMenu, true, false, true);
    }

    private bool HaveBothPlayersJoined()
    {
        return player1Joined && player2Joined;
    }

    #endregion

    #region Mandatory Functions

    private void Start()
    {
        Cursor.visible = false;

        //Skip Menu if both players already have joined
        if (player1InputMethod != InputMethod.None && player2InputMethod != InputMethod.None)
        {
            ActivateCredits();
        }
    }

    #endregion
}

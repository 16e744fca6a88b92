/*
 * Holds every menu object and switches between them by MenuType. Awake sorts each entry of menus
 * into the parallel menuTypes array according to the menu component it carries, and gives every
 * MenuBase the shared axis setting. LoadMenu hides all menus and can play a click. It then either
 * shows the target at once, or starts the object animation and keeps the target in nextMenu until
 * ActivateMenu is called.
 */
#region Libraries

using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
/// MainMenu also stands for PauseMenu objects; None marks entries without a known menu component.
/// </summary>
public enum MenuType
{
    JoiningMenu,
    MainMenu,
    OptionsMenu,
    ControlsMenu,
    CreditsMenu,
    None
}

public class MenuManager : MonoBehaviour
{
    #region Variables
    
    //All Menus
    [SerializeField]
    private GameObject[] menus;

    [SerializeField]
    private ObjectAnimation objectAnimation;

    [SerializeField]
    private SoundPlayer menuSoundPlayer;

    [SerializeField]
    private Axis axis;
    
    //Types of Menus
    private MenuType[] menuTypes;

    private bool hasPlayedAnimation;
    private GameObject nextMenu;
    private bool playNextSound;

    #endregion

    #region Getter/Setter

    public GameObject[] Menus
    {
        get
        {
            return menus;
        }
    }

    public MenuType[] MenuTypes
    {
        get
        {
            return menuTypes;
        }
    }

    #endregion

    #region Memberfunctions

    /// <summary>
    /// Loads the given menu and deactivates the old menu
    /// </summary>
    public void LoadMenu(MenuType menuType, bool playTransitionSound, bool playClickingSound, bool playAnimation)
    {
        // The first index whose type matches wins, so if several menus share a type, only the
        // first is reachable.
        for (int i = 0; i < menuTypes.Length; i++)
        {
            if (menuType == menuTypes[i])
            {
                DeactivateAllMenu();
                playNextSound = playTransitionSound;
                if (playClickingSound && menuSoundPlayer != null)
                {
                    menuSoundPlayer.PlayRandomClip();
                }    

                // Without animation, hiding all menus and showing the target both happen in this
                // call.
                if (!playAnimation)
                {
                    nextMenu = menus[i];
                    ActivateMenu();
                    return;
                }
                else if (objectAnimation != null)
                {
                    // Toggling makes successive animated loads alternate the flag passed to
                    // PlayAnimation, starting with true.
                    hasPlayedAnimation = !hasPlayedAnimation;
                    objectAnimation.PlayAnimation(hasPlayedAnimation);
                    nextMenu = menus[i];
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Shows the menu stored by the last LoadMenu, so LoadMenu must have run first.
    /// </summary>
    public void ActivateMenu()
    {
        nextMenu.SetActive(true);
    }

    /// <summary>
    /// Gets the Menu type from a gameobject
    /// </summary>
    private MenuType GetMenuType(GameObject menu)
    {
        // The checks run in this order, so an object with several menu components takes the first
        // type listed.
        if (menu.GetComponent<JoiningMenu>() != null)
            return MenuType.JoiningMenu;

        else if (menu.GetComponent<MainMenu>() != null || menu.GetComponent<PauseMenu>() != null)
        {
            return MenuType.MainMenu;
        }

        else if (menu.GetComponent<OptionsMenu>() != null)
            return MenuType.OptionsMenu;

        else if (menu.GetComponent<ControlsMenu>() != null)
            return MenuType.ControlsMenu;

        else if (menu.GetComponent<CreditsMenu>() != null)
            return MenuType.CreditsMenu;

        else
            return MenuType.None;
    }

    //Deactivates all gameobjects which are Menus
    private void DeactivateAllMenu()
    {
        foreach (GameObject menu in menus)
        {
            menu.SetActive(false);
        }
    }

    private void SetupMenuAxis()
    {
        foreach (GameObject menu in menus)
        {
            if (menu.GetComponent<MenuBase>() != null)
            {
                menu.GetComponent<MenuBase>().Axis = axis;
            }
        }
    }

    #endregion

    #region Mandatory Functions

    private void Awake()
    {
        // menuTypes[i] always describes menus[i], and LoadMenu relies on that pairing to pick the
        // object to show.
        menuTypes = new MenuType[menus.Length];
        for (int i = 0; i < menus.Length; i++)
        {
            menuTypes[i] = GetMenuType(menus[i]);
        }

        SetupMenuAxis();
    }

    #endregion
}

/*
 * Pressing A or B returns to the main menu with both sounds, animating only when hasAnimation is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreditsMenu : MenuBase
{
    [SerializeField]
    private bool hasAnimation = true;

    private void Update()
    {
        if (CheckAButtonDown() || CheckBButtonDown())
        {
            ActivateSelected();
        }
    }

    protected override void ActivateSelected()
    {
        LoadMenu(MenuType.MainMenu, true, true, hasAnimation);
    }
}

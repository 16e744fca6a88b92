/*
 * Each frame, pressing A returns to the main menu with transition and clicking sounds but no
 * animation.
 */
#region Libraries

using UnityEngine;
using UnityEngine.UI;

#endregion

public class ControlsMenu : MenuBase
{
    #region Memberfunctions

    private void Update()
    {
        if (CheckAButtonDown())
        {
            ActivateSelected();
        }
    }

    /// <summary>
    /// Goes back to main menu
    /// </summary>
    protected override void ActivateSelected()
    {
        LoadMenu(MenuType.MainMenu, true, true, false);
    }

    #endregion
}

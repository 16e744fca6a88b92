/*
 * Options screen menu: each frame it either activates the entry under the cursor on an A press or
 * navigates, then marks only the selected child's OptionBase as active. Entry 3 toggles fullscreen
 * and mirrors that state in its own children's highlight, entry 4 and the B button return to the
 * main menu, and the other entries are option widgets driven by their own OptionBase.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsMenu : MenuBase
{
    [SerializeField]
    private bool hasAnimation = true;

    // Use this for initialization
    void Start ()
	{
        // Child 3's own children are lit to show the current fullscreen state rather than the
        // cursor.
        HighlightChildrenInChild(transform.GetChild(3), Screen.fullScreen);
    }
	
	// Update is called once per frame
	void Update ()
	{
        // An A press skips navigation for that frame, so activation and movement never happen in
        // the same frame.
        if (CheckAButtonDown())
        {
            ActivateSelected();
        }
        else
        {
            // numOptions 4 lets selectedButton run from 0 to 4, where 4 is the return entry
            // handled in ActivateSelected.
            CheckChangeSelected(4, axis);

            // Disabling every option before enabling the selected one keeps exactly one OptionBase
            // reacting at a time, even after the cursor moves.
            DisableAllBehaviours();
            EnableBehaviourOfSelected();
        }

        if (CheckBButtonDown())
        {
            LoadMenu(MenuType.MainMenu, true, true, hasAnimation);
        }
    }

    /// <summary>
    /// Replaces the base click sound entirely; indexes that are not listed do nothing when A is
    /// pressed.
    /// </summary>
    protected override void ActivateSelected()
    {
        switch (selectedButton)
        {
            case 3:
                // Screen.fullScreen changes only when the frame ends, so the indicator is drawn
                // with the new state before toggling.
                HighlightChildrenInChild(transform.GetChild(3), !Screen.fullScreen);
                SwitchWindowed();
                break;
            case 4:
                LoadMenu(MenuType.MainMenu, true, true, hasAnimation);
                break;
            default:
                break;
        }
    }

    private void SwitchWindowed()
    {
        Screen.fullScreen = !Screen.fullScreen;
    }

    /// <summary>
    /// Lights or dims all the grandchildren under the given child together, using the same sprite
    /// and colour pair as the cursor highlight; HighlightSelectedButton touches only direct
    /// children, so these keep their state.
    /// </summary>
    private void HighlightChildrenInChild(Transform child, bool fullScreen)
    {
        GameObject obj;

        for (int i = 0; i < child.childCount; i++)
        {
            obj = child.GetChild(i).gameObject;

            if (fullScreen)
            {
                if (obj.GetComponent<Image>() != null && obj.GetComponent<SpriteChanger>() != null)
                {
                    obj.GetComponent<Image>().sprite = obj.GetComponent<SpriteChanger>().HooveredImage;
                }
                if (obj.GetComponent<Text>() != null)
                {
                    obj.GetComponent<Text>().color = new Color(0, 140f / 255f, 255f / 255f);
                }
            }
            else
            {
                if (obj.GetComponent<Image>() != null && obj.GetComponent<SpriteChanger>() != null)
                {
                    obj.GetComponent<Image>().sprite = obj.GetComponent<SpriteChanger>().OriginalImage;
                }
                if (obj.GetComponent<Text>() != null)
                {
                    obj.GetComponent<Text>().color = new Color(50f / 255f, 50f / 255f, 50f / 255f);
                }
            }
        }
    }

    /// <summary>
    /// Guarded because selectedButton can exceed the child count, in which case no option is
    /// enabled.
    /// </summary>
    private void EnableBehaviourOfSelected()
    {
        if (transform.childCount > selectedButton)
        {
            if (transform.GetChild(selectedButton).GetComponent<OptionBase>() != null)
            {
                transform.GetChild(selectedButton).GetComponent<OptionBase>().IsSelected = true;
            }
        }
    }
    private void DisableAllBehaviours()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).GetComponent<OptionBase>() != null)
            {
                transform.GetChild(i).GetComponent<OptionBase>().IsSelected = false;
            }
        }
    }
}

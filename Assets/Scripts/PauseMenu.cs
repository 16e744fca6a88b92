/*
 * Pause screen built on MenuBase's shared cursor: each frame an A press acts on the selected
 * entry, otherwise axis input moves the cursor and only the selected child's OptionBase row is
 * marked selected. Retry and resume go to a Pause component on this object or a parent, while
 * quitting loads a scene directly.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pause menu entries: 2 retries, 3 quits to the main menu scene, 4 resumes. B also retries.
/// </summary>
public class PauseMenu : MenuBase
{
    [SerializeField]
    private string mainMenu = "Ms03_MainMenu";

    [SerializeField]
    private bool hasAnimation = true;

	// Update is called once per frame
	void Update ()
    {
		if(CheckAButtonDown())
        {
            ActivateSelected();
        }
        else
        {
            // The bound 4 is the last reachable index, so entries 0 and 1 can be selected but
            // activate nothing.
            CheckChangeSelected(4, axis);

            DisableAllBehaviours();
            EnableBehaviourOfSelected();
        }

        // Checked every frame, even after an A press, so B's edge state stays current.
        if (CheckBButtonDown())
        {
            Retry();
        }
    }

    protected override void ActivateSelected()
    {
        switch (selectedButton)
        {
            case 2:
                Retry();
                break;
            case 3:
                LoadMainMenu();
                break;
            case 4:
                Return();
                break;
            default:
                break;
        }
    }

    private void EnableBehaviourOfSelected()
    {
        // selectedButton can exceed the child count, which then leaves no row enabled.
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

    private void LoadMainMenu()
    {
        // Time scale is restored before the scene change because it persists across scenes.
        Time.timeScale = 1;
        SceneManager.LoadScene(mainMenu, LoadSceneMode.Single);
    }

    private void Return()
    {
        if (GetComponentInParent<Pause>() != null)
        {
            GetComponentInParent<Pause>().UnpauseGame();
        }
    }

    private void Retry()
    {
        // Without a Pause component on this object or a parent, retry and resume silently do
        // nothing.
        if (GetComponentInParent<Pause>() != null)
        {
            GetComponentInParent<Pause>().RetryLevel();
        }
    }
}

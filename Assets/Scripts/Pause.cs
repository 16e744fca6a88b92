/*
 * Pause overlay toggled by any player's Start press: pausing freezes time and opens the main menu
 * page through the parent MenuManager, and unpausing hides every menu and restarts time. At Start
 * it begins reloading the current scene in the background with activation held, so RetryLevel can
 * switch to the fresh copy without a load wait.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pause : MenuBase
{
    [SerializeField]
    private GameObject menuPlate = null;

	private AsyncOperation level;
	private bool gamePaused;

	// Update is called once per frame
	void Update ()
    {
		if (CheckStartButtonDown())
        {
            if(!gamePaused)
            {
                PauseGame();
            }
            else
            {
                UnpauseGame();
            }

		}
    }

    public void PauseGame()
    {
        gamePaused = true;
        // A time scale of 0 stops scaled time for gameplay while this Update keeps polling input.
        Time.timeScale = 0;
        LoadPauseMenu();
    }

    public void UnpauseGame()
    {
		gamePaused = false;
        // Resets the cursor so the next pause opens on the first entry.
        selectedButton = 0;
        Time.timeScale = 1;
        DeactivateAllMenus();
    }

    public void RetryLevel()
    {
        // Time.timeScale is static and survives the scene change, so it is restored before
        // activation or the reloaded level would start frozen.
        Time.timeScale = 1;

        level.allowSceneActivation = true;
    }

    private void DeactivateAllMenus()
    {
        if(menuPlate != null)
        {
            menuPlate.SetActive(false);
        }
        if (GetComponentInParent<MenuManager>() != null)
        {
            foreach (GameObject menu in GetComponentInParent<MenuManager>().Menus)
            {
                menu.SetActive(false);
            }
        }
    }

    private void LoadPauseMenu()
    {
        if (menuPlate != null)
        {
            menuPlate.SetActive(true);
        }
        if (GetComponentInParent<MenuManager>() != null)
        {
            // Opens the menu page without transition sound, click sound or animation.
            GetComponentInParent<MenuManager>().LoadMenu(MenuType.MainMenu, false, false, false);
        }
    }

	// Use this for initialization
	void Start () 
	{
		// Loads a second copy of the active scene in Single mode; allowSceneActivation false holds
		// it ready until RetryLevel releases it.
		level = SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name, LoadSceneMode.Single);
		level.allowSceneActivation = false;
	}
}

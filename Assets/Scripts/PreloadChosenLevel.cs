/*
 * Loads the level chosen in the main menu behind a controls screen. Start queues both scenes as
 * held async loads: the controls screen additively with the higher priority, and the level in
 * Single mode. LoadControls reveals the controls screen, and after minControlShowTime an A press
 * from either player, using the input methods chosen in JoiningMenu, activates the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PreloadChosenLevel : InputManager
{
	private string nextScene = string.Empty;
	private string controlScreen = "ControlsScreen";
    /// <summary>
    /// Becomes true only after the minimum show time and is cleared once the level is triggered, so
    /// the activation runs once.
    /// </summary>
    private bool controlsLoaded = false;

    private AsyncOperation newScene;
    private AsyncOperation controls;

    [SerializeField]
    [Range(0, 10)]
    private float minControlShowTime = 2f;

    // Use this for initialization
    void Start ()
	{
		PreloadScenes();
	}

    // Update is called once per frame
    void Update()
    {
        if (controlsLoaded == true)
        {
            if (GetAButton(Player.Player1, JoiningMenu.player1InputMethod) || GetAButton(Player.Player2, JoiningMenu.player2InputMethod))
            {
                LoadLevel();
                // Cleared right away so a held A does not activate the level again on later
                // frames.
                controlsLoaded = false;
            }
        }
    }

    public void LoadControls()
	{
        controls.allowSceneActivation = true;
        // The skip is enabled only after this many seconds, so a press arriving with the reveal
        // cannot skip the controls at once.
        Invoke("MakeControlsSkippable", minControlShowTime);
	}

	private void PreloadScenes()
	{
		if (GetMainMenu() != null && GetMainMenu().GetComponent<MainMenu>() != null)
		{
			nextScene = GetMainMenu().GetComponent<MainMenu>().Level;
		}

		controls = SceneManager.LoadSceneAsync(controlScreen, LoadSceneMode.Additive);
		
		if (controls != null)
		{
            controls.allowSceneActivation = false;
            // A higher AsyncOperation priority lets the controls screen load ahead of the level
            // (500).
            controls.priority = 1000;
        }

		newScene = SceneManager.LoadSceneAsync(nextScene, LoadSceneMode.Single);

		if (newScene != null)
		{
			newScene.allowSceneActivation = false;
            newScene.priority = 500;
        }
	}

	private GameObject GetMainMenu()
	{
		if(gameObject.GetComponent<MenuManager>() == null)
		{
			return null;
		}

		// MenuTypes and Menus are treated as parallel arrays: the index of the MainMenu entry in
		// MenuTypes selects the GameObject at that index in Menus.
		var menuTypes = gameObject.GetComponent<MenuManager>().MenuTypes;

		for (int i = 0; i < menuTypes.Length; i++)
		{
			if (menuTypes[i] == MenuType.MainMenu)
			{
				return gameObject.GetComponent<MenuManager>().Menus[i];
			}
		}

		return null;
	}

    private void LoadLevel()
    {
        newScene.allowSceneActivation = true;
    }

    private void MakeControlsSkippable()
    {
        controlsLoaded = true;
    }
}

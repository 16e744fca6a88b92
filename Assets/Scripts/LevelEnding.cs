/*
 * Ends a level when a player enters this trigger: it marks the player as in the end zone, takes
 * the scene that a PreloadLevel on the first child is loading, lowers the ambient sound and later
 * lets that scene activate. A second entry while the goal is still occupied shortens the wait to
 * half a second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelEnding : MonoBehaviour 
{
    private AsyncOperation newScene;
    private bool playerHasEnteredGoal;
    [SerializeField]
    private float sceneTransitionDelay = 5;

    private void OnTriggerEnter(Collider other)
    {
        // The name test lets an object through even without a Movement component, which then has
        // no InEnd to set.
        if (other.name.Contains("Player") || other.GetComponent<Movement>() != null)
        {
            if (other.GetComponent<Movement>() != null)
                other.GetComponent<Movement>().InEnd = true;

            // Needs a child at index 0; without a PreloadLevel there, only the InEnd flag changes.
            if (gameObject.transform.GetChild(0).GetComponent<PreloadLevel>() != null)
            {
                // First entry waits sceneTransitionDelay seconds, 5 by default; if a second player
                // enters while the flag is still set, the pending load is cancelled and
                // rescheduled for 0.5 s, and the sound is faded over that shorter time.
                if (playerHasEnteredGoal == false)
                {
                    // Read now, not in Start, because the PreloadLevel child only starts its load
                    // when a player touches it, and this value stays null until then.
                    newScene = gameObject.transform.GetChild(0).GetComponent<PreloadLevel>().NewScene;

                    Invoke("LoadNextScene", sceneTransitionDelay);
                    LowerBackgroundSound(sceneTransitionDelay);

                    playerHasEnteredGoal = true;
                }
                else
                {
                    CancelInvoke("LoadNextScene");

                    Invoke("LoadNextScene", .5f);
                    LowerBackgroundSound(.5f);
                }
            }
        }
    }


    private void OnTriggerExit(Collider other)
    {
        if (other.name.Contains("Player") || other.GetComponent<Movement>() != null)
        {
            if (other.GetComponent<Movement>() != null)
                other.GetComponent<Movement>().InEnd = false;

            if (gameObject.transform.GetChild(0).GetComponent<PreloadLevel>() != null)
            {
                // Clearing the flag means the next entry is treated as a first arrival and
                // schedules the full delay again.
                if (playerHasEnteredGoal == true)
                    playerHasEnteredGoal = false;
            }
        }
    }


    private void LowerBackgroundSound(float time)
    {
        // Fades every AmbientSound under the main camera's parent over the given time, passing 0f
        // and 1f as the other two arguments.
        for (int i = 0; i < Camera.main.gameObject.transform.parent.GetComponentsInChildren<AmbientSound>().Length; ++i)
        {
            Camera.main.gameObject.transform.parent.GetComponentsInChildren<AmbientSound>()[i].ReduceAudioOverTime(time, 0f, 1f);
        }
        
    }


    private void LoadNextScene()
    {
        // Null when no preload had started before entering; the scene then never activates from
        // here.
        if (newScene != null)
        {
            newScene.allowSceneActivation = true;
        }
    }
}

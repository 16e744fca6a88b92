/*
 * Base for components that load nextScene in the background and activate it on demand, and that
 * fade the ambient sound.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneChanger : MonoBehaviour
{
    [SerializeField]
    protected string nextScene = string.Empty;
    protected AsyncOperation newScene;

    public void TryPreLoadNextScene()
    {
        // Starts the load only once per component; with allowSceneActivation false, Unity loads
        // the scene but holds it back until TryLoadNextScene releases it.
        if (newScene == null)
        {
            newScene = SceneManager.LoadSceneAsync(nextScene, LoadSceneMode.Single);

            if (newScene != null)
                newScene.allowSceneActivation = false;   
        }
    }


    public void TryLoadNextScene()
    {
        if (newScene != null)
        {
            newScene.allowSceneActivation = true;
        }
    }

    public void TryFadeSound(float time)
    {
        // Same fade as LevelEnding.LowerBackgroundSound, except that the second argument is .5f
        // instead of 0f.
        for (int i = 0; i < Camera.main.gameObject.transform.parent.GetComponentsInChildren<AmbientSound>().Length; ++i)
        {
            Camera.main.gameObject.transform.parent.GetComponentsInChildren<AmbientSound>()[i].ReduceAudioOverTime(time, .5f, 1f);
        }

    }
}

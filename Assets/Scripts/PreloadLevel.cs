/*
 * Starts loading the next scene in the background, held back from activating, when a player
 * touches this trigger, and exposes that load to LevelEnding.
 */
using UnityEngine;

public class PreloadLevel : SceneChanger
{
    public AsyncOperation NewScene
    {
        get
        {
            return newScene;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.name.Contains("Player") || other.GetComponent<Movement>() != null)
        {
            TryPreLoadNextScene();
        }
    }
}

/*
 * Switches two particle groups set in the inspector on and off. Prefabs in newParticles are
 * spawned as children at this object's position, and objects in inactiveParticles are toggled with
 * SetActive. Spawned copies are kept in instantiatedParticles, one slot per prefab, so activating
 * again spawns nothing for a filled slot, and deactivating destroys the copies and empties their
 * slots. Awake sizes that array, so it must run before any of these calls.
 */
using UnityEngine;

public class ActivateParticles : MonoBehaviour
{
    [SerializeField]
    private GameObject[] newParticles;

    [SerializeField]
    private GameObject[] inactiveParticles;

    /// <summary>
    /// Index-matched to newParticles; a null slot means that prefab has no live copy.
    /// </summary>
    private GameObject[] instantiatedParticles;

    public void ActivateAllParticles()
    {
        CreateNewParticles();
        ActivateInactiveParticles();
    }

    public void ActivateInactiveParticles()
    {
        for (int n = 0; n < inactiveParticles.Length; n++)
        {
            inactiveParticles[n].SetActive(true);
        }
    }

    public void CreateNewParticles()
    {
        for (int n = 0; n < newParticles.Length; n++)
        {
            if (instantiatedParticles[n] == null)
            {
                instantiatedParticles[n] = Instantiate(newParticles[n], transform);
                // Moves the copy to this object's world position, replacing any local offset the
                // prefab had.
                instantiatedParticles[n].transform.position = gameObject.transform.position;
            }
        }
    }

    public void DeactivateAllParticles()
    {
        DestroyInstanciatedParticles();
        DeactivateInactiveParticles();
    }

    public void DeactivateInactiveParticles()
    {
        for (int n = 0; n < inactiveParticles.Length; n++)
        {
            inactiveParticles[n].SetActive(false);
        }
    }

    /// <summary>
    /// Slots are cleared at once, so a CreateNewParticles in the same frame refills them.
    /// </summary>
    public void DestroyInstanciatedParticles()
    {
        for (int n = 0; n < newParticles.Length; n++)
        {
            if (instantiatedParticles[n] != null)
            {
                Destroy(instantiatedParticles[n]);
                instantiatedParticles[n] = null;
            }
        }
    }

    private void Awake()
    {
        instantiatedParticles = new GameObject[newParticles.Length];
    }
}

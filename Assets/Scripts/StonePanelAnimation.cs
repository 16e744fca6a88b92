/*
 * Passes ActivateMenu on to the MenuManager found in Awake on the object tagged Manager.
 */
using UnityEngine;

public class StonePanelAnimation : MonoBehaviour
{
    MenuManager manager;
    void ActivateMenu()
    {
        manager.ActivateMenu();
    }

    void Awake()
    {
        manager = GameObject.FindGameObjectWithTag("Manager").GetComponent<MenuManager>();
    }
}

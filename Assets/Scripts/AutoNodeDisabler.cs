/*
 * Keeps every child object inactive until a Player-tagged collider enters this object's box
 * colliders, which Awake turns into triggers, and deactivates the children again when the last
 * such collider leaves.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class AutoNodeDisabler : MonoBehaviour
{
    /// <summary>
    /// Counts Player-tagged colliders currently inside, so two overlapping players keep the
    /// children active until both have left.
    /// </summary>
    int refcnt;

    void change_nodes(bool active)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(active);
        }
        return;
    }

    void Awake()
    {
        change_nodes(false);
        foreach (BoxCollider b in GetComponents<BoxCollider>())
        {
            b.isTrigger = true;
        }
        return;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (refcnt == 0) change_nodes(true);
            refcnt++;
        }
        return;
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            refcnt--;
            if (refcnt == 0) change_nodes(false);
        }
        return;
    }
}

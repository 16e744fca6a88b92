using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Basis Skript für alle Systeme. Dieses Skript legt die Grundfunktionen fest, 
/// die jedes andere System benötigt.
/// </summary>
public class SystemBase : MonoBehaviour
{
    /// <summary>
    /// Die Objekte auf welche ein System angewendet wird. Die Reihenfolge dieser Objekte ist entscheidend.
    /// Die Objekte werden in der Reihenfolge abgearbeitet, in der sie angefügt sind.
    /// </summary>
    [SerializeField]
    protected GameObject[] effectedObjects;

    [SerializeField]
    protected bool animationBool;

    [SerializeField]
    protected float animationDelay;

    protected bool effectActivated;

    protected int index;

    /// <summary>
    /// units and states are parallel lists; an index in one must always match the same index in the
    /// other.
    /// </summary>
    protected List<GameObject> units = new List<GameObject>();

    protected List<bool> states = new List<bool>();

    protected bool unitsDeactivated = true;
    /// <summary>
    /// Fügt eine Unit (z.B. Druckplatte) an die Liste an.
    /// </summary>
    public void AddUnitToList(GameObject unit)
    {
        if (unit != null)
        {
            // Duplicates are not checked, so a unit registered twice holds two state slots.
            units.Add(unit);

            states.Add(false);
        }
    }

    public void SetUnitToState(GameObject unit, bool state)
    {
        for (int i = 0; i < units.Count; i++)
        {
            if (units[i] == unit)
            {
                // Every matching slot is updated, which keeps duplicate registrations consistent.
                states[i] = state;
            }
        }
    }

    protected bool CheckAllUnits()
    {
        // An empty unit list returns true, so a system with no units starts at once.
        for (int i = 0; i < units.Count; i++)
        {
            if (states[i] == false)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Aktiviert die Objekte auf welche ein System angewendet wird
    /// </summary>
    protected void StartEffect()
    {
        if (effectedObjects == null)
        {
            return;
        }

        index = 0;

        // Runs the first object now; the rest follow in order, spaced by animationDelay.
        ActivateEffect();
    }

    /// <summary>
    /// Rekursive Methode, welche die Objekte nacheinander abarbeitet.
    /// </summary>
    protected void ActivateEffect()
    {
        // Abbruchbedingung
        if(index >= effectedObjects.Length)
        {
            // Marks completion only after the last object, so Update cannot restart a chain that
            // is still running.
            effectActivated = true;

            unitsDeactivated = false;

            // Clears any pending ActivateEffect invokes left over from the chain.
            CancelInvoke();
                
            return;
        }

        // Animation aktivieren
        if(effectedObjects[index].GetComponent<ObjectAnimation>() != null)
        {
            effectedObjects[index].GetComponent<ObjectAnimation>().PlayAnimation(animationBool);
        }

        // Bewegung aktivieren
        if(effectedObjects[index].GetComponent<MovingPlatform>() != null)
        {
            effectedObjects[index].GetComponent<MovingPlatform>().SetActivationState(animationBool);
        }

        // Rekursion
        index++;

        // Delay abziehen
        if(animationDelay != 0)
        {
            Invoke("ActivateEffect", animationDelay);
        }
        else
        {
            // With no delay the chain runs through all objects within this frame, one call level
            // per object.
            ActivateEffect();
        }
       
    }

    /// <summary>
    /// Deaktiviert die Objekte auf welche ein System angewendet wird.
    /// </summary>
    protected void DeactivateEffect()
    {
        // Reverts every object at once with the opposite bool, ignoring the delay.
        for(int i = 0; i < effectedObjects.Length; i++)
        {
            if (effectedObjects[i].GetComponent<ObjectAnimation>() != null)
            {
                effectedObjects[i].GetComponent<ObjectAnimation>().PlayAnimation(!animationBool);
            }
                
                if (effectedObjects[i].GetComponent<MovingPlatform>() != null)
            {
                effectedObjects[i].GetComponent<MovingPlatform>().SetActivationState(!animationBool);
            }
        }

        effectActivated = false;
    }

    /// <summary>
    /// Overridden by systems that reset their units after the effect fires.
    /// </summary>
    protected virtual void DeactivateUnits()
    {

    }
}

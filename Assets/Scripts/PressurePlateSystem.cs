/*
 * Watches its registered plates each frame and starts the effect once every unit reports active.
 * While the effect is on, losing any unit reverses it if effectReversable is set, or clears
 * effectActivated so the effect can start again if effectReactivatable is set.
 */
using UnityEngine;

public class PressurePlateSystem : SystemBase
{
    [Header("Please only check one of the following.")]
    [SerializeField]
    private bool effectReversable;

    [SerializeField]
    private bool effectReactivatable;

    [Space]
    [SerializeField]
    private bool deactivatePlates;


    private void Update()
    {
        if (CheckAllUnits() && effectActivated == false)
        {
            StartEffect();
        }
        else if (effectActivated)
        {
            if (!CheckAllUnits())
            {
                if (effectReversable)
                {
                    DeactivateEffect();
                }

                if (effectReactivatable)
                {
                    effectActivated = false;
                }
            }

            // ActivateEffect clears unitsDeactivated when the effect finishes. DeactivateUnits
            // then force-deactivates the plates and sets the flag, but only when deactivatePlates
            // is on.
            if (!unitsDeactivated)
            {
                DeactivateUnits();
            }
        }
    }
    protected override void DeactivateUnits()
    {
        // Wenn dies nicht angeklickt ist, soll das System nichts tun
        if (!deactivatePlates)
        {
            return;
        }

        for (int i = 0; i < units.Count; i++)
        {
            if (units[i].GetComponent<PressurePlate>() != null)
            {
                units[i].GetComponent<PressurePlate>().ForceDeactivatePlate();
            }
        }

        unitsDeactivated = true;


    }
}

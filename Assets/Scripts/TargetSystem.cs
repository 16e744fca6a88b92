using UnityEngine;

/// <summary>
/// Das Target System auf dem die Systeme drauf stehen.
/// Alle Systeme sind beim Target eingetragen. Wenn alle unten aktiv sind, werden die Systeme aktiv.
/// </summary>
public class TargetSystem : SystemBase
{
    [SerializeField]
    private bool deactivateTargets = true;

    // Update is called once per frame
    void Update()
    {
        // Guckt ob alles aktiv ist
        if(CheckAllUnits() && effectActivated == false)
        {
            StartEffect();
        }
        else if(effectActivated && !unitsDeactivated)
        {
            DeactivateUnits();
        }
    }

    protected override void DeactivateUnits()
    {
        // Wenn dies nicht angeklickt ist, soll das System nichts tun
        if (!deactivateTargets)
        {
            return;
        }

        for (int i = 0; i < units.Count; i++)
        {
            if (units[i].GetComponent<Target>() != null)
            {
                // ForceDeactivate clears the force flag, so exploded targets are released too.
                units[i].GetComponent<Target>().ForceDeactivate();
            }
        }

        // Set only when deactivateTargets is on; otherwise this is attempted each frame.
        unitsDeactivated = true;


    }
}

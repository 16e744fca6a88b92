using UnityEngine;

public class Target : MonoBehaviour
{
    // Systeme die aktiviert werden, wenn der Taget aktiviert wird
    [SerializeField]
    private SystemBase[] systems = default;

    // Gibt die Regeln für das was den Target aktiviert
    [SerializeField]
    private ObjectRegulations objectsAllowed = default;

    private bool isForceActivated;

    private bool isActive;

    private ObjectAnimation targetAnimator;

    private Material currentMaterial;

    // Originalfärbung des Materials
    private Color startColor;

    [SerializeField]
    private Color deactivatedColor = new Color(0, 0, 0);

    private bool plateColorIsStandard = true;

    /// <summary>
    /// Erzwingt den Target zu aktivieren
    /// </summary>
    public void ForceActivate()
    {
        isForceActivated = true;

        TryActivateTarget();
    }

    /// <summary>
    /// Erzwingt den Target zu deaktivieren
    /// </summary>
    public void ForceDeactivate()
    {
        isForceActivated = false;

        TryDeactivateTarget();
    }

    // Überprüft welches Objekt den Target beim eintreten aktiviert 
    private void Enter(GameObject other)
    {
        // isActive stays set once a matching object touches the target; leaving does not clear it.
        if (CheckObject(other))
        {
            isActive = true;

        }

        TryActivateTarget();
    }

    // Versucht den Target zu aktivieren
    private void TryActivateTarget()
    {
        // Überprüft ob der Target aktiviert wird
        if (isActive || isForceActivated)
        {
            // After a forced activation the target stays active even when the force flag is
            // cleared later.
            isActive = true;

            for(int i = 0; i < systems.Length; i++)
            {
                systems[i].SetUnitToState(gameObject, true);
            }

            // Throws if there is no ObjectAnimation, because targetAnimator stays null without
            // one.
            targetAnimator.PlayAnimation(true);
        }
    }

    // Versucht den Target zu deaktivieren
    private void TryDeactivateTarget()
    {
        // Überprüft ob der Target deaktiviert ist
        if (!isForceActivated)
        {
            isActive = false;

            for (int i = 0; i < systems.Length; i++)
            {
                systems[i].SetUnitToState(gameObject, false);
            }

            targetAnimator.PlayAnimation(false);
        }
    }

    // Setzt neue Färbung
    private void SetNewEmission()
    {
        if (currentMaterial)
        {
            if (plateColorIsStandard)
            {
                // An unset deactivated colour (all zero) falls back to a fixed emission.
                if (deactivatedColor == new Color(0, 0, 0))
                {
                    currentMaterial.SetColor("_EmissionColor", new Color(0.5f, 0.125f, 0.06458333f));
                }
                else
                {
                    currentMaterial.SetColor("_EmissionColor", deactivatedColor);
                }

            }
            else
            {
                // An all-zero start emission falls back to a fixed emission colour.
                if (startColor.r == 0 && startColor.g == 0 && startColor.b == 0)
                {
                    currentMaterial.SetColor("_EmissionColor", new Color(1f, 0.25f, 0.1291667f));
                }
                else
                {
                    currentMaterial.SetColor("_EmissionColor", startColor);
                }

            }

            // Each call swaps between the two emission states.
            plateColorIsStandard = !plateColorIsStandard;
        }
    }

    #region Check Methods

    // Überprüft die Regel
    private bool CheckObject(GameObject other)
    {
        switch (objectsAllowed)
        {
            // Target wird nur von der Spielfigur aktiviert
            case ObjectRegulations.PlayersOnly:
                return IsPlayer(other);

            // Target wird nur von Objekten aktiviert die diese erwarten
            case ObjectRegulations.ObjectsOnly:
                return IsObject(other);

            // Target wird von allen aktiviert
            case ObjectRegulations.All:
                return (IsPlayer(other) || IsObject(other));

            default:
                return false;
        }
    }

    // Überprüft ob das Objekt das entsprechende Skript hat
    private bool IsPlayer(GameObject other)
    {
        if (other.name.Contains("Player") || other.GetComponent<Movement>() != null)
        {
            return true;
        }
        else
            return false;
    }

    // Überprüft ob das Objekt das entsprechende Skript hat
    private bool IsObject(GameObject other)
    {
        // A ThrowingEffect that carries Movement counts as the player, not as an object.
        if (other.GetComponent<ObjectThrowingEffect>() != null ||
            (other.GetComponent<ThrowingEffect>() != null && other.GetComponent<Movement>() == null))
        {
            return true;
        }
        else
            return false;
    }

    #endregion

    #region Collider

    // Überprüf ob ein Objekt auf die Platte fällt
    private void OnCollisionEnter(Collision other)
    {
        Enter(other.gameObject);
    }

    // Überprüf ob ein Objekt auf die Platte rollt
    private void OnTriggerEnter(Collider other)
    {
        Enter(other.gameObject);
    }

    #endregion

    // Registriert alle Systeme, die aktiviert werden
    private void Start()
    {
        // Targets register in Start; the lookups below happen here as well, unlike the plate,
        // which does them in Awake.
        for(int i = 0; i < systems.Length; i++)
        {
            systems[i].AddUnitToList(gameObject);
        }

        if (gameObject.GetComponent<ObjectAnimation>() != null)
        {
            targetAnimator = gameObject.GetComponent<ObjectAnimation>();
        }

        if (gameObject.GetComponent<Renderer>() != null)
        {
            currentMaterial = gameObject.GetComponent<Renderer>().material;
        }

        if (currentMaterial != null)
        {
            startColor = currentMaterial.GetColor("_EmissionColor");
        }
    }
}

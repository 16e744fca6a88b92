using UnityEngine;

public enum ObjectRegulations
{
    None,
    PlayersOnly,
    ObjectsOnly,
    All
}

/// <summary>
/// Druckplatten Logik
/// </summary>
public class PressurePlate : MonoBehaviour
{
    [SerializeField]
    private SystemBase[] systems;

    [SerializeField]
    private GameObject sparcle;

    // Anzahl der Objekte, die gebraucht werden, um die Anlage zu aktivieren
    [Space]
    [Range(0,3)]
    [SerializeField]
    private int playersNecessary = default;

    // Gibt die Regeln für das was die Platte aktiviert
    [SerializeField]
    private ObjectRegulations objectsAllowed = default;

    // Die Anzahl der Objekte, die gerade auf der Platte sind
    private int playersOnPlate;

    // Gibt an ob der Plate von außen aktiviert wurde
    private bool forceActivated;

    private ObjectAnimation pressurePlateAnimator;

    private Material currentMaterial;

    // Originalfärbung des Materials
    private Color startColor;

    // Emission des Materials wenn die Plate aktiviert wird
    [SerializeField]
    private Color activatedColor = new Color(0, 0, 0);

    // Emission des Materials wenn die Plate deaktiviert wird
    [SerializeField]
    private Color deactivatedColor = new Color(0, 0, 0);

    private bool plateColorIsStandard = true;

    /// <summary>
    /// Erzwingt die Plate zu aktivieren
    /// </summary>
    public void ForceActivate()
    {
        forceActivated = true;

        TryActivatePlate();
    }

    /// <summary>
    /// Erzwingt die Plate zu deaktivieren
    /// </summary>
    public void ForceDeactivatePlate()
    {
        forceActivated = false;

        TryDeactivatePlate();
    }

    /// <summary>
    /// Versucht die Platte nach einer bestimmten Zeit zu überprüfen
    /// </summary>
    /// <param name="time">
    /// Zeit die gewartet wird
    /// </param>
    public void ReduceAfterTime(float time)
    {
        // Negative delays are ignored.
        if (time >= 0)
        {
            Invoke("ForceReduce", time);
        }
    }

    // Reduziert die Anzahl der Objekte auf der Platte
    private void ForceReduce()
    {
        // With the None rule nothing was ever counted, so there is nothing to subtract.
        if (objectsAllowed != ObjectRegulations.None)
        {
            // Spieler wird erst reduziert, soald er eine Platte verlassen hat
            playersOnPlate--;

            // TryDeactivate calls TryDeactivatePlate only while the count is below
            // playersNecessary.
            TryDeactivate();
        }
    }

    // Versucht die Plate zu Deaktivieren
    private void TryDeactivatePlate()
    {
        // Überprüft ob die Plate deaktiviert wird
        if (playersOnPlate < playersNecessary && !forceActivated)
        {
            foreach (SystemBase inputSystem in systems)
            {
                inputSystem.SetUnitToState(gameObject, false);
            }

            if(sparcle != null)
            {
                sparcle.SetActive(true);
            }

            // Throws if there is no ObjectAnimation, because Awake leaves the animator null.
            pressurePlateAnimator.PlayAnimation(false);
        }
    }

    // Versucht die Plate zu aktivieren
    private void TryActivatePlate()
    {
        // Überprüft ob die Plate aktiviert wird
        if (playersNecessary <= playersOnPlate || forceActivated)
        {
            foreach (SystemBase inputSystem in systems)
            {
                inputSystem.SetUnitToState(gameObject, true);
            }

            if (sparcle != null)
            {
                sparcle.SetActive(false);
            }

            pressurePlateAnimator.PlayAnimation(true);
        }
    }

    // Überprüft welches Objekt die Platte beim eintreten aktiviert 
    private void Enter(Collider other)
    {
        // Objects that do not match the rule are not counted, but activation is still attempted.
        if (CheckObject(other))
        {
            playersOnPlate++;

        }

        TryActivatePlate();
    }

    // Überprüft welches Objekt die Platte beim verlassen aktiviert
    private void Leave(Collider other)
    {
        if (CheckObject(other))
        {
            // A non-matching object does not lower the count, keeping enter and leave symmetric.
            playersOnPlate--;

        }

        TryDeactivate();
    }

    // Versucht die Platte zu deaktivieren
    private void TryDeactivate()
    {
        // Skips deactivation while enough objects remain on the plate.
        if (playersNecessary > playersOnPlate)
        {
            TryDeactivatePlate();
        }
    }
   
    // Setzt neue Färbung
    private void SetNewEmission()
    {
        if (currentMaterial)
        {
            if (plateColorIsStandard)
            {
                // An unset colour (all zero) falls back to a fixed built-in emission.
                if (deactivatedColor == new Color(0, 0, 0))
                {
                    currentMaterial.SetColor("_EmissionColor", new Color(0f, 0.2875862f, 0.3f));
                }
                else
                {
                    currentMaterial.SetColor("_EmissionColor", deactivatedColor);
                }

            }
            else
            {
                if (activatedColor != new Color(0, 0, 0))
                {
                    currentMaterial.SetColor("_EmissionColor", activatedColor);
                }
                else
                {
                    if (startColor.r == 0 && startColor.g == 0 && startColor.b == 0)
                    {
                        currentMaterial.SetColor("_EmissionColor", new Color(0f, 1.430262f, 1.492f));
                    }
                    else
                    {
                        currentMaterial.SetColor("_EmissionColor", startColor);
                    }
                }

            }

            // Each call flips between the activated and deactivated emission.
            plateColorIsStandard = !plateColorIsStandard;
        }
    }

    #region Check Methods

    // Überprüft die Regel
    private bool CheckObject(Collider other)
    {
        switch (objectsAllowed)
        {
            // Platte wird nur von der Spielfigur aktiviert
            case ObjectRegulations.PlayersOnly:
                return IsPlayer(other);

            // Platte wird nur von Objekten aktiviert die diese erwarten
            case ObjectRegulations.ObjectsOnly:
                return IsObject(other);

            // Platte wird von allen aktiviert
            case ObjectRegulations.All:
                return (IsPlayer(other) || IsObject(other));

            // ObjectRegulations.None and any unknown value never count toward activation.
            default:
                return false;
        }
    }

    // Überprüft ob das Objekt das entsprechende Skript hat
    private bool IsPlayer(Collider other)
    {
        // An object counts as the player either by having Player in its name or by having
        // Movement.
        if (other.name.Contains("Player") || other.GetComponent<Movement>() != null)
        {
            return true;
        }
        else
            return false;
    }

    // Überprüft ob das Objekt das entsprechende Skript hat
    private bool IsObject(Collider other)
    {
        // A ThrowingEffect that also has Movement is treated as the player, not as an object.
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
        // Both collision and trigger events share the same counting, so a plate works with either
        // kind of collider.
        Enter(other.collider);
    }

    // Überprüf ob ein Objekt von der Platte herunterkullert
    private void OnCollisionExit(Collision other)
    {
        Leave(other.collider);
    }

    // Überprüf ob ein Objekt auf die Platte rollt
    private void OnTriggerEnter(Collider other)
    {
        Enter(other);
    }

    // Überprüf ob ein Objekt die Platte verlässt
    private void OnTriggerExit(Collider other)
    {
        Leave(other);
    }

    #endregion

    // Registriert alle Systeme, die aktiviert werden
    private void Start()
    {
        // Registration happens in Start so that each system's unit list already exists.
        foreach (SystemBase inputSystem in systems)
        {
            inputSystem.AddUnitToList(gameObject);
        }
    }

    // Holt die Animations-Komponente
    private void Awake()
    {
        if (gameObject.GetComponent<ObjectAnimation>() != null)
        {
            pressurePlateAnimator = gameObject.GetComponent<ObjectAnimation>();
        }

        if (gameObject.GetComponent<Renderer>() != null)
        {
            // Renderer.material gives this plate its own material instance, so emission changes
            // affect only this plate.
            currentMaterial = gameObject.GetComponent<Renderer>().material;
        }

        if (currentMaterial != null)
        {
            startColor = currentMaterial.GetColor("_EmissionColor");
        }

    }
}

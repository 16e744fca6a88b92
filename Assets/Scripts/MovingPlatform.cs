using System.Collections.Generic;
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    [SerializeField]
    private bool isActive = true;

    [SerializeField]
    private float travelTime = 3f;

    // Plattform bewegt ensprechende Strecke
    [Header("Only one of these is nesseccary")]
    [SerializeField]
    private Vector3 movementVector = Vector3.zero;

    // Die Plattform kann sich nicht von der Mitte aus wegbewegen
    [SerializeField]
    private bool stopsInCenter;

    [SerializeField]
    private float stayTime = 1f;

    [Header("Please keep in mind, that these coordinates are localspace, not worldspace.")]
    [SerializeField]
    private Vector3 newPosition = Vector3.zero;

    private Vector3 originalPosition;

    private Vector3 currentVelocity;

    private Vector3 helperVelocity;

    private List<GameObject> gameObjects = new List<GameObject>();

    // Hilft unnötige Überprüfungen zu vermeiden
    private bool isAtOriginalPosition = true;

    private bool hasArrived;
    private bool isMoving;
    private bool isAtNewPosition;
    private float timer;

    public Vector3 CurrentVelocity
    {
        get { return currentVelocity; }
    }

    private void Update()
    {
        // Exact vector comparison, so arrival is only noticed once the position matches one
        // endpoint precisely.
        bool isAtEndpoint = (
            gameObject.transform.position == originalPosition ||
            gameObject.transform.position == originalPosition + movementVector ||
            gameObject.transform.localPosition == newPosition);

        // A moving platform that gets switched off still finishes its trip unless stopsInCenter is
        // set.
        if (isActive || (isMoving && !stopsInCenter))
        {
            TryMove();
        }
        else
        {
            currentVelocity = Vector3.zero;
        }

        // Each frame at an endpoint after arrival schedules MoveAgain again; MoveAgain cancels the
        // pending copies when it runs.
        if (isAtEndpoint && hasArrived)
        {
            timer = 0;
            Invoke("MoveAgain", stayTime);
        }
    }


    public void AddRigidbodyToList(GameObject go)
    {
        // Duplicate registrations are ignored, so repeated collision enters do not move a rider
        // twice.
        if (!gameObjects.Contains(go))
        {
            gameObjects.Add(go);
        }
    }

    public void RemoveRigidbodyFromList(GameObject go)
    {
        if (gameObjects.Contains(go))
        {
            gameObjects.Remove(go);
        }
    }

    public void SetActivationState(bool newState)
    {
        isActive = newState;
    }

    // Versucht die Plattform zu bewegen
    private void TryMove()
    {
        // Movement stops once hasArrived is set and resumes only after MoveAgain clears it.
        if (!hasArrived)
        {
            if (timer < travelTime)
            {
                isMoving = true;
                timer += Time.deltaTime;
            }
            else
            {
                isMoving = false;
                hasArrived = true;
                // The timer is clamped so the smoothing time below never goes negative.
                timer = travelTime;
            }

            if (isAtOriginalPosition)
            {
                // Zielposition
                Vector3 target;

                Vector3 difference;

                // Berechnung anhand von eingegebenem Vektor
                if (movementVector != Vector3.zero)
                {
                    // movementVector takes priority; newPosition is used only when the vector is
                    // zero.
                    target = originalPosition + movementVector;
                }
                // Berechnung anhand von eingegebenem Punkt
                else if (newPosition != Vector3.zero)
                {
                    // Converts the local target to world space through the parent, so its
                    // rotation and scale apply; without a parent local space is world space.
                    target = gameObject.transform.parent != null ? gameObject.transform.parent.TransformPoint(newPosition) : newPosition;
                }
                // Falls keine Berechnung zutrifft
                else
                {
                    target = originalPosition;
                }

                // Berechnen der Differenz
                difference = target - gameObject.transform.position;
                helperVelocity = currentVelocity;

                // Bewegt Model durch eine sanfte Animation
                gameObject.transform.position = Vector3.SmoothDamp(
                    gameObject.transform.position,
                    gameObject.transform.position + difference,
                    ref currentVelocity, travelTime - timer);

                // Bewegt Objekte durch eine sanfte Animation
                // Funktioniert dank ObjectMover Skript
                for (int i = 0; i < gameObjects.Count; i++)
                {
                    // Each rider starts from the platform's velocity before this step and receives
                    // the same difference, so it moves exactly as far as the platform.
                    Vector3 riderVelocity = helperVelocity;
                    gameObjects[i].transform.position = Vector3.SmoothDamp(
                        gameObjects[i].transform.position,
                        gameObjects[i].transform.position + (difference),
                        ref riderVelocity, travelTime - timer);
                }
            }
            // Falls sich die Plattform auf der Zielposition befindet
            else if (isAtNewPosition)
            {

                Vector3 difference = originalPosition - gameObject.transform.position;
                helperVelocity = currentVelocity;

                gameObject.transform.position = Vector3.SmoothDamp(
                    gameObject.transform.position,
                    gameObject.transform.position + difference,
                    ref currentVelocity, travelTime - timer);


                for (int i = 0; i < gameObjects.Count; i++)
                {
                    Vector3 riderVelocity = helperVelocity;
                    gameObjects[i].transform.position = Vector3.SmoothDamp(
                        gameObjects[i].transform.position,
                        gameObjects[i].transform.position + (difference),
                        ref riderVelocity, travelTime - timer);
                }
            }

        }
    }

    // Logik für eine erneute Bewegung
    private void MoveAgain()
    {
        CancelInvoke("MoveAgain");

        hasArrived = false;

        // Direction is chosen by whether the platform sits exactly at the start; any other
        // position sends it back there.
        if (gameObject.transform.position == originalPosition)
        {
            isAtOriginalPosition = true;

            isAtNewPosition = false;
        }
        else
        {
            isAtOriginalPosition = false;

            isAtNewPosition = true;
        }
    }

    // Speichert die Start Werte
    private void Awake()
    {
        // Captured in Awake, before any system can start the platform moving.
        originalPosition = gameObject.transform.position;
    }
}

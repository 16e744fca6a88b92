using UnityEngine;


/// <summary>
/// 
/// Dieses Skript regelt welche Objekte die Bewegung der Plattforn erhalten.
/// Es nimmt jegliche CollisionEnter Methoden zum Zeitpunkt des Betretens auf die Plattform wahr
/// und speichert diese im Plattform Skript in einer Liste ab.
/// 
/// </summary>
public class ObjectMover : MonoBehaviour
{
    // Die einzige Plattform auf der das Objekt liegen darf
    [SerializeField]
    private MovingPlatform platform;

    // Fügt Objekt zur Liste hinzu die überprüft wird ob es die entsprechenden Komponenten hat
    private void OnCollisionEnter(Collision other)
    {
        // Only objects with a Rigidbody are handed to the platform, so static props never ride
        // along.
        if (platform != null && other.gameObject.GetComponent<Rigidbody>() != null)
        {
            platform.AddRigidbodyToList(other.gameObject);
        }
    }

    // Entfernt Objekt zur Liste hinzu die überprüft wird ob es die entsprechenden Komponenten hat
    private void OnCollisionExit(Collision other)
    {
        // The same Rigidbody check as on entry keeps adds and removals paired.
        if (platform != null && other.gameObject.GetComponent<Rigidbody>() != null)
        {
            platform.RemoveRigidbodyFromList(other.gameObject);
        }
    }

}

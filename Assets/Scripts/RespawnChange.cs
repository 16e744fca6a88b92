/*
 * Moves a player's start point in the linked Respawn and restores that player's health when they
 * enter this trigger.
 */
using UnityEngine;

public class RespawnChange : MonoBehaviour 
{
    [SerializeField]
    private Respawn respawn;
    [SerializeField]
    private Transform[] spawnPoints;

    private void OnTriggerEnter(Collider other)
    {
        if (other.name.Contains("Player"))
        {
            // Writes into the array returned by SpawnPoints, so Respawn sees the change; a name
            // containing "1" updates slot 0 and one containing "2" updates slot 1.
            if (other.name.Contains("1"))
                respawn.SpawnPoints[0] = spawnPoints[0];
            else if (other.name.Contains("2"))
                respawn.SpawnPoints[1] = spawnPoints[1];


            Health playerHealth = other.GetComponent<Health>();
            if (playerHealth != null)
                playerHealth.Hp = playerHealth.MaxHp;

        }
    }
}

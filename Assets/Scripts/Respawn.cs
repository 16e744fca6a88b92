/*
 * Respawns one dead player at a time: while deadPlayer is set, it keeps that player's health full
 * and moves it along with its partner on each physics step, and after respawnTime it places the
 * player on its respawn point child, or beside the other player when those are missing. It then
 * reactivates the player, plays a sound and spawns particles. GameOver and GameReset restart both
 * players at spawnPoints, with canRespawn blocking the usual respawn in between. RespawnChange
 * writes into the SpawnPoints array to move those start points.
 */
using UnityEngine;
using UnityEngine.UI;

public class Respawn : MonoBehaviour
{
    //Spawning Members
    [SerializeField]
    private Transform[] spawnPoints;
    /// <summary>
    /// Slot 0 belongs to Player1 and slot 1 to Player2; filled in Start from this object's children
    /// and left null if not found.
    /// </summary>
    private GameObject[] respawnPoints = new GameObject[2];
    [SerializeField]
    private GameObject[] respawnParticles;
    [SerializeField]
    private GameObject[] p1RespawnParticles;
    [SerializeField]
    private GameObject[] p2RespawnParticles;
    [SerializeField]
    private GameObject p1;
    [SerializeField]
    private GameObject p2;

    //Respwn handling
    private float timer;
    [SerializeField]
    private float respawnTime;
    private Health deadplayerHealth;
    private GameObject deadPlayer;

    private SoundPlayer sound;

    /// <summary>
    /// False from GameOver until GameReset, so FixedUpdate does nothing during that pause.
    /// </summary>
    private bool canRespawn = true;


    //Properties
    public Transform[] SpawnPoints
    {
        get
        {
            return spawnPoints;
        }

        set
        {
            spawnPoints = value;
        }
    }



    public GameObject DeadPlayer
    {
        get
        {
            return deadPlayer;
        }

        set
        {
            // Setting a dead player plays a random clip at that player's own respawn point, but
            // only when both respawn points were found and the object has a Movement component.
            deadPlayer = value;
            
            if(deadPlayer.GetComponent<Movement>() != null)
                if (respawnPoints[0] != null && respawnPoints[1] != null)
                    switch (deadPlayer.GetComponent<Movement>().Player)
                    {
                  
                        case Player.Player1:
                            if (respawnPoints[0].GetComponent<SoundPlayer>() != null)
                                respawnPoints[0].GetComponent<SoundPlayer>().PlayRandomClip();
                            break;

                        case Player.Player2:
                            if (respawnPoints[1].GetComponent<SoundPlayer>() != null)
                                respawnPoints[1].GetComponent<SoundPlayer>().PlayRandomClip();
                            break;
                        
                    }
        }
    }


    private void FixedUpdate()
    {
        // Health is cached in Update, so on the first physics step after a death it can still be
        // null and the health reset is skipped.
        if (deadPlayer != null && canRespawn)
        {
            if (deadplayerHealth != null)
            {
                if (deadplayerHealth.Hp != deadplayerHealth.MaxHp)
                    deadplayerHealth.Hp = deadplayerHealth.MaxHp;
            }

            // Keeps the dead player on the other player's position while it waits, so a later
            // PositionNextToPlayer searches from the partner's current spot.
            deadPlayer.transform.position = deadPlayer.GetComponent<Picking>().otherPlayerMovement.transform.position;
            TryRespawn();
        }
    }

    private void Update()
    {
        if (deadPlayer != null)
        {
            if (deadplayerHealth == null)
                deadplayerHealth = deadPlayer.GetComponent<Health>();
        }
    }

    //Where the logic to respawn player is located
    public void PositionNextToPlayer(GameObject deadPlayer)
    {
        // A dead Player1 is placed next to p2 and a dead Player2 next to p1; a player of type None
        // goes to spawnPoints[0].
        switch (deadPlayer.GetComponent<Movement>().Player)
        {
          
            case Player.Player1:

                // Example: with p2 at (10, 1, 0), the first try checks ground 2 units to the left;
                // if found, the player goes to (8, 1, 0).
                deadPlayer.transform.position = p2.transform.position + CalculateOffset(p2.transform.position, new Vector3(0, -5, 0), 1);

                break;

            case Player.Player2:

                deadPlayer.transform.position = p1.transform.position + CalculateOffset(p1.transform.position, new Vector3(0, -5, 0), 1);


                break;
            
            default:

                deadPlayer.transform.position = spawnPoints[0].position;

                break;



        }
    }


    private void ValueReset()
    {
        // Must come after repositioning, so the particles made next appear at the new spot, and
        // before deadPlayer is cleared, since CreateParticles reads it.
        deadPlayer.SetActive(true); // to reset the dead player

        sound.PlayRandomClip();
        CreateParticles(deadPlayer);

        deadPlayer = null;
        deadplayerHealth = null;

        timer = 0;
    }


    public void GameOver()
    {
        // Both players get full health and go to their start points at once, but are reactivated
        // only after three times respawnTime.
        canRespawn = false;
        
        p1.GetComponent<Health>().Hp = p1.GetComponent<Health>().MaxHp;
        p2.GetComponent<Health>().Hp = p2.GetComponent<Health>().MaxHp;

        p1.transform.position = spawnPoints[0].position;
        p2.transform.position = spawnPoints[1].position;

        // Example: with respawnTime 2, GameReset runs 6 seconds later.
        Invoke("GameReset", respawnTime * 3);
    }

    public void GameReset()
    {
        deadPlayer = null;
        deadplayerHealth = null;

        timer = 0;

        canRespawn = true;

        p1.SetActive(true);
        p2.SetActive(true);

        CreateParticles(p1);
        CreateParticles(p2);

        canRespawn = true;
        // Removes any pending Invoke on this component, so a GameReset scheduled by GameOver does
        // not run a second time when GameReset was called directly.
        CancelInvoke();

    }

    private void TryRespawn()
    {
        // When called from FixedUpdate, Time.deltaTime is the fixed step, so with a step of 0.02
        // and respawnTime 3 the respawn happens after 150 physics steps.
        timer += Time.deltaTime;
        if (timer >= respawnTime)
        {
            // Both respawn points are needed to use them; if either is missing, both players fall
            // back to the position beside their partner.
            if (respawnPoints[0] == null || respawnPoints[1] == null)
                PositionNextToPlayer(deadPlayer);
            else
                RespawnOnLastGround();

            ValueReset();
        }
    }

    private void RespawnOnLastGround()
    {
        switch (deadPlayer.GetComponent<Movement>().Player)
        {

            case Player.Player1:

                deadPlayer.transform.position = respawnPoints[0].transform.position;

                break;

            case Player.Player2:

                deadPlayer.transform.position = respawnPoints[1].transform.position;

                break;

            default:

                deadPlayer.transform.position = spawnPoints[0].position;

                break;
        }
    }





    /// <summary>
    /// Spawns every prefab in respawnParticles, then those of p1 or p2 as chosen by comparing the
    /// object itself.
    /// </summary>
    private void CreateParticles(GameObject player)
    {
        for (int i = 0; i < respawnParticles.Length; ++i)
        {
            GameObject particle = Instantiate(respawnParticles[i]);

            // Keeps the player's x and z, and sets y to 0.8 below the player plus the prefab's own
            // y; for example, a player at y 2 and a prefab at y 0.5 gives 1.7.
            particle.transform.position = new Vector3( player.transform.position.x, player.transform.position.y - .8f + particle.transform.position.y, player.transform.position.z );
        }

        if (player == p1)
        {
            for (int i = 0; i < p1RespawnParticles.Length; ++i)
            {
                GameObject particle = Instantiate(p1RespawnParticles[i]);

                particle.transform.position = new Vector3(player.transform.position.x, player.transform.position.y - .8f + particle.transform.position.y, player.transform.position.z);
            }
        }

        if (player == p2)
        {
            for (int i = 0; i < p2RespawnParticles.Length; ++i)
            {
                GameObject particle = Instantiate(p2RespawnParticles[i]);

                particle.transform.position = new Vector3(player.transform.position.x, player.transform.position.y - .8f + particle.transform.position.y, player.transform.position.z);
            }
        }
    }



    /// <summary>
    /// Looks for ground beside startingPosition, trying 2 units to the left, then back, then right,
    /// then forward, one per recursive call; each try casts a line downward by offset.y. It returns
    /// the horizontal offset of the first try that hits a BoxCollider without a KillZone.
    /// </summary>
    private Vector3 CalculateOffset( Vector3 startingPosition, Vector3 offset, int numberOfCall )
    {
        Vector3 newOffset = Vector3.zero;

        newOffset.y = newOffset.y + offset.y;

        // On the fifth call no ground was found on any side, so it returns 3 units straight up
        // instead.
        switch( numberOfCall )
        {
            case 1:
                newOffset = newOffset + new Vector3(-2, 0, 0);
                break;
            
            case 2:
                newOffset = newOffset + new Vector3(0, 0, -2);
                break;

            case 3:
                newOffset = newOffset + new Vector3(2, 0, 0);
                break;

            case 4:
                newOffset = newOffset + new Vector3(0, 0, 2);
                break;

            case 5:
                offset = new Vector3(0, 3, 0);
                return offset;
        }

        RaycastHit hit;
        Vector3 lineStart = startingPosition;
        lineStart.x = lineStart.x + newOffset.x;
        lineStart.z = lineStart.z + newOffset.z;

        // The line starts at the player's height beside them and ends offset.y below, so for the
        // offset (0, -5, 0) used here it looks 5 units down.
        if (Physics.Linecast(lineStart, startingPosition + newOffset, out hit))
        {
            if (hit.collider.gameObject.GetComponent<BoxCollider>() != null && hit.collider.gameObject.GetComponent<KillZone>() == null)
            {
                newOffset.y = 0;
                offset = newOffset;
                return offset;
            }
            else
                offset = CalculateOffset(startingPosition, offset, ++numberOfCall);
        }
        else
            offset = CalculateOffset(startingPosition, offset, ++numberOfCall);

        return offset;
    }
    
    private void Start()
    {
        if (gameObject.transform.childCount > 0)
        {
            // Runs only when there are exactly two children; for i = 0 and 1 it takes the first
            // child whose name contains "1" or "2", so the names alone decide which child is
            // Player1's point.
            for (int i = 0; i < gameObject.transform.childCount && gameObject.transform.childCount == 2; ++i)
            {
                if (i < 2)
                {
                    for (int j = 0; j < gameObject.transform.childCount; j++)
                    {
                        if (gameObject.transform.GetChild(j).name.Contains(string.Empty + (i + 1)))
                        {
                            respawnPoints[i] = gameObject.transform.GetChild(j).gameObject;
                            break;
                        }
                    }
                }
            }
        }
    }


    private void Awake()
    {
        sound = gameObject.GetComponent<SoundPlayer>();
    }
}

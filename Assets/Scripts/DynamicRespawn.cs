/*
 * Keeps a respawn point for each player trailing just behind that player over solid ground. Awake
 * creates the point under the object tagged "Game", gives it an AudioSource and a SoundPlayer
 * loaded with deathClips, and names it after the player. Each Update moves the point when the
 * player stands on ground or is held above ground. Creation runs again while no name has been set.
 */
using UnityEngine;

public class DynamicRespawn : MonoBehaviour {
    private GameObject respawnPoint;
    /// <summary>
    /// This is negative, so the probes and the point sit one unit behind the direction the player
    /// faces.
    /// </summary>
    private float backsetFactor = -1;
    private Vector3 positionOffset;
    private Vector3 playerPosition;
    string respawnName;

    [SerializeField]
    private AudioClip[] deathClips;

    void Update() {
        if (respawnName != null) {
            // Grounded means a 1.1 unit linecast straight down from the player hits any
            // BoxCollider; only then is the spot behind the player checked.
            if (IsGrounded()) {
                if (StandingOnGround()) {
                    MoveRespawnPoint();
                }
            } else if (IsBeingHeld() && HeldOverGround()) {
                MoveRespawnPoint();
            }
        } else {
            CreateRespawnPoint();
        }
    }

    bool StandingOnGround() {
        RaycastHit hitData;
        Vector3 startPosition = gameObject.transform.position +
            (backsetFactor * gameObject.transform.forward);

        //The movementFactor must be similar to the differnece in hight of two ground platforms.
        Vector3 movementFactor = new Vector3(0, -1.1f, 0);

        if (Physics.Linecast(startPosition, startPosition + movementFactor, out hitData)) {
            if (IsHitObjectGround(hitData)) {
                return true;
            }
        }

        return false;
    }

    private bool HeldOverGround() {
        RaycastHit hitData;
        Vector3 startPosition = gameObject.transform.position +
            (backsetFactor * gameObject.transform.forward);

        //The movementFactor must be similar to the differnece in hight of two ground platforms.
        Vector3 movementFactor = new Vector3(0, -2.9f, 0);
        if (Physics.Linecast(startPosition, startPosition + movementFactor, out hitData)) {
            if (IsHitObjectGround(hitData)) {
                return true;
            }
        }
        return false;
    }

    bool IsGrounded() {
        RaycastHit groundedRay;
        Vector3 position = gameObject.transform.position;
        Vector3 movementFactor = new Vector3(0, -1.1f, 0);
        if (Physics.Linecast(position, position + movementFactor, out groundedRay)) {
            if (groundedRay.collider.gameObject.GetComponent<BoxCollider>() != null) {
                return true;
            }
        }
        return false;
    }

    bool IsBeingHeld() {
        if (gameObject.GetComponent<Movement>() != null && gameObject.GetComponent<Movement>().PickedUp) {
            return true;
        }
        return false;
    }

    bool IsHitObjectGround(RaycastHit raycast) {
        // Ground is any BoxCollider object that is not a KillZone or Target, has no Spikes on
        // itself or its children and no ObjectMover on itself or its parents, so hazards and
        // moving platforms never get the point.
        if (raycast.collider.gameObject.GetComponent<BoxCollider>() != null &&
            raycast.collider.gameObject.GetComponent<KillZone>() == null &&
            raycast.collider.gameObject.GetComponent<Target>() == null &&
            raycast.collider.gameObject.GetComponentInChildren<Spikes>() == null &&
            raycast.collider.gameObject.GetComponentInParent<ObjectMover>() == null) {
            return true;
        }
        return false;
    }

    void MoveRespawnPoint() {
        positionOffset = backsetFactor * gameObject.transform.forward;
        // The height is fixed at 1 rather than following the player: a player at (4, 3, 2) facing
        // +z gets a point at (4, 1, 1).
        positionOffset.y = 1;
        playerPosition = Vector3.zero;
        playerPosition.x += gameObject.transform.position.x;
        playerPosition.z += gameObject.transform.position.z;
        respawnPoint.transform.position = playerPosition + positionOffset;
    }

    void CreateRespawnPoint() {
        GameObject gameController = GameObject.FindWithTag("Game");
        // This empty template is cloned under the game controller and then destroyed at the end,
        // so only the clone remains.
        GameObject obj = new GameObject();
        Movement thisPlayer = gameObject.GetComponent<Movement>();
        if (gameController != null) {
            respawnPoint = Instantiate(obj, gameController.transform);
            respawnPoint.AddComponent<AudioSource>();
            respawnPoint.AddComponent<SoundPlayer>();
            respawnPoint.GetComponent<SoundPlayer>().SetAudioClips(deathClips);
        }

        if (thisPlayer != null) {
            // None and unknown values give an empty name, which is still not null, so Update stops
            // recreating the point.
            switch (thisPlayer.Player) {
                case (Player.None):
                    respawnName = "";
                    break;
                case (Player.Player1):
                    respawnName = "Player 1";
                    break;
                case (Player.Player2):
                    respawnName = "Player 2";
                    break;
                default:
                    respawnName = "";
                    break;
            }
        }

        if (respawnPoint != null) {
            respawnPoint.transform.position = gameObject.transform.position;
            respawnPoint.name = respawnName;
        }

        Destroy(obj);
    }

    void Awake() {
        CreateRespawnPoint();
    }
}

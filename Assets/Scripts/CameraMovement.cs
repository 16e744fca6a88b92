/*
 * Keeps the camera at a fixed offset from the point between two players, and stretches that offset
 * once they move too far apart. Awake records the starting offset from the players' midpoint. Each
 * LateUpdate finds the target center, scales the offset and eases the camera toward the result
 * with SmoothDamp.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour {
    [SerializeField]
    private Movement player1;
    public Movement Player1 { get { return this.player1; } }

    [SerializeField]
    private Movement player2;
    public Movement Player2 { get { return this.player2; } }

    [SerializeField]
    private float noZoomDistance;

    [SerializeField]
    private float movementTime;

    [SerializeField]
    private float maxOffsetFactor;

    private Vector3 originalOffset;
    private Vector3 offset;
    private Vector3 playerCenter;
    private Vector3 newPosition;
    private float offsetFactor;
    private float distance;
    private Vector3 cameraVelocity;

    void Awake() {
        if (player1 != null && player2 != null) {
            this.playerCenter = player1.transform.position +
                (player2.transform.position - player1.transform.position) / 2;
            // This is the only baseline; every later offset is this vector or a scaled copy of it.
            // It is set only when both players are assigned.
            this.originalOffset = gameObject.transform.position - playerCenter;
        }
    }

    void LateUpdate() {
        playerCenter = FindCenter();
        CalculateOffset();

        newPosition = playerCenter + offset;

        gameObject.transform.position = Vector3.SmoothDamp(gameObject.transform.position,
            newPosition, ref cameraVelocity, movementTime);
    }

    private Vector3 FindCenter() {
        Vector3 newCenter = (player1.transform.position + player2.transform.position) / 2;
        // When exactly one player's Movement is disabled, the camera centers on the other player;
        // with both enabled or both disabled it uses the midpoint.
        if (!player1.enabled || !player2.enabled) {
            if (player1.enabled && !player2.enabled) {
                newCenter = player1.transform.position;
            }
            if (!player1.enabled && player2.enabled) {
                newCenter = player2.transform.position;
            }
        }

        return newCenter;
    }

    private void CalculateOffset() {
        distance = (player1.transform.position - player2.transform.position).
            sqrMagnitude;
        if (distance <= noZoomDistance * noZoomDistance) {
            offset = originalOffset;
        } else {
            // Both values are squared, so the root gives the plain distance ratio: players 20
            // apart with noZoomDistance 10 give a factor of 2, capped at maxOffsetFactor.
            this.offsetFactor = Mathf.Sqrt(distance /
                (noZoomDistance * noZoomDistance));

            if (this.offsetFactor > maxOffsetFactor) {
                this.offsetFactor = maxOffsetFactor;
            }

            this.offset = originalOffset * offsetFactor;
        }
    }

    private void CalculateZoom() {
    }
}

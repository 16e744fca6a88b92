#region Libraries

using UnityEngine;

#endregion

public class VisibilityTeleporter : MonoBehaviour
{
    #region Variables

    //Collider
    private CapsuleCollider capsule;

    //Health Script for the death of this player
    private Health health;

    //Main Camera to check if the player is visible
    private Camera mainCamera;
    private float timer = 0;
    private Vector3 viewPosition = Vector3.zero;
    private bool playerOnScreen = true;

    #endregion

    #region Memberfunctions

    /// <summary>
    /// Once the player has been off screen for 2 seconds, Respawn moves them next to the other
    /// player, and this is retried every frame until they are visible again.
    /// </summary>
    private void Update()
    {
        if (!CheckIfOnScreen())
        {
            //If the Player is not on Screen, it will increase a timer
            timer += Time.deltaTime;

            // timer is not reset after the move, so if the player is still off screen the move
            // repeats every frame.
            if (timer >= 2 && health != null && health.Respawn != null)
            {
                //After the time is over, it will move the player to the side
                health.Respawn.PositionNextToPlayer(gameObject);
            }
        }
        else
        {
            timer = 0;
        }
    }

    //Checks if the player is on Screen
    private bool CheckIfOnScreen()
    {
        // Without a capsule collider the player always counts as off screen, so the 2-second rule
        // always applies.
        if (capsule == null)
        {
            return false;
        }
        
        // Tests the centre, then points half a radius to each side along the camera's right vector
        // and a quarter of the height above and below. One visible point is enough.
        for (int i = 0; i < 5; i++)
        {
            switch (i)
            {
                case 1:
                    viewPosition = mainCamera.WorldToViewportPoint(gameObject.transform.position + (capsule.radius / 2) * CameraSettings.cameraRight);
                    break;
                case 2:
                    viewPosition = mainCamera.WorldToViewportPoint(gameObject.transform.position - (capsule.radius / 2) * CameraSettings.cameraRight);
                    break;
                case 3:
                    viewPosition = mainCamera.WorldToViewportPoint(gameObject.transform.position + (capsule.height / 4) * Vector3.up);
                    break;
                case 4:
                    viewPosition = mainCamera.WorldToViewportPoint(gameObject.transform.position - (capsule.height / 4) * Vector3.up);
                    break;
                default:
                    viewPosition = mainCamera.WorldToViewportPoint(gameObject.transform.position);
                    break;
            }
            if (CheckIfViewportPositionOnScreen(viewPosition))
            {
                return true;
            }
        }
        

        return false;
    }

    /// <summary>
    /// Used to check of the player is in the camera. Can be used for different points
    /// </summary>
    /// <param name="viewPosition"></param>
    /// <returns></returns> Returns the viewPosition that is given compared to the mainCamera
    private bool CheckIfViewportPositionOnScreen(Vector3 viewPosition)
    {
        //Check if between XY-axis
        if (viewPosition.x >= 0 && viewPosition.x <= 1 && viewPosition.y >= 0 && viewPosition.y <= 1)
        {
            return true;
        }

        return false;
    }

    #endregion

    #region Mandatory Functions

    private void Awake()
    {
        //Grab Collider
        capsule = gameObject.GetComponent<CapsuleCollider>();

        //Grab Health
        health = gameObject.GetComponent<Health>();

        //Grab MainCamera
        mainCamera = Camera.main;
    }

    #endregion

}

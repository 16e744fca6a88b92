#region Libraries

using UnityEngine;

#endregion

public class TrajectoryProjection : MonoBehaviour
{
    #region Variables

    //In Inspector
    [SerializeField]
    private GameObject projection;
    
    //Gameobject
    private GameObject ingameProjection;

    #endregion

    #region Memberfunctions

    /// <summary>
    /// Visualizes the End Point of the object that is currently thrown
    /// </summary>
    /// <param name="impactPoint"></param> The predicted end point of the thrown object
    /// <param name="faceNormal"></param> The normal at this point, which exists to display the projection's plane
    public void ShowProjection(Vector3 impactPoint, Vector3 faceNormal)
    {
        if (ingameProjection.activeInHierarchy == false)
        {
            ingameProjection.SetActive(true);
        }

        // Lifted 0.5 along the surface normal so the marker sits off the hit face, then turned to
        // face into the surface.
        ingameProjection.transform.position = impactPoint + 0.5f * faceNormal;
        ingameProjection.transform.LookAt(ingameProjection.transform.position - faceNormal);    
    }

    /// <summary>
    /// Hides the ingameProjection when no object is thrown
    /// </summary>
    public void HideProjection()
    {
        ingameProjection.transform.position = Vector3.zero;
        ingameProjection.SetActive(false);
    }

    #endregion

    #region Mandatory Functions

    private void Awake()
    {
        // The marker is created once per player and reused; ShowProjection switches it back on
        // when needed.
        ingameProjection = Instantiate(projection);
        HideProjection();
    }

    #endregion
}

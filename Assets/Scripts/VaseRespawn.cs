/*
 * At Start, stores an inactive copy of this object inside a new container named after it.
 * ActivateVaseInTime has the container's VaseActivator show that copy after 20 seconds.
 */
using UnityEngine;

public class VaseRespawn : MonoBehaviour {
    [SerializeField]
    private GameObject[] respawnParticlePrefabs;

    private GameObject emptyContainer;
    private GameObject vaseCopy;

    public void ActivateVaseInTime() {
        if (emptyContainer != null && emptyContainer.GetComponent<VaseActivator>() != null) {
            emptyContainer.GetComponent<VaseActivator>().ActivateAfterTime(20);
        }
    }

    private void Start() {
        this.emptyContainer = new GameObject();
        emptyContainer.transform.position = Vector3.zero;
        emptyContainer.name = this.name + " Copy";

        emptyContainer.AddComponent<VaseActivator>();
        emptyContainer.GetComponent<VaseActivator>().RespawnParticlePrefabs = this.respawnParticlePrefabs;

        // The copy becomes the container's first child, which is the object VaseActivator enables,
        // and it takes this object's position.
        this.vaseCopy = Instantiate(this.gameObject,
            emptyContainer.transform);
        this.vaseCopy.transform.position = this.gameObject.transform.position;
        this.vaseCopy.SetActive(false);
    }
}

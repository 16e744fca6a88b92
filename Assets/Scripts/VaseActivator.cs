/*
 * Re-enables its first child after a delay and spawns each respawn particle prefab under itself,
 * lined up with that child horizontally.
 */
using UnityEngine;

public class VaseActivator : MonoBehaviour {
    private GameObject[] respawnParticlePrefabs;
    private GameObject vase;

    public GameObject[] RespawnParticlePrefabs {
        set { this.respawnParticlePrefabs = value; }
    }

    public void ActivateAfterTime(float time) {
        // A time of zero or less activates at once instead of going through Invoke.
        if (time <= 0) {
            ActivateVase();
        } else {
            Invoke("ActivateVase", time);
        }
    }

    private void ActivateVase() {
        if (vase != null) {
            vase.SetActive(true);
            for (int i = 0; i < respawnParticlePrefabs.Length; i++) {
                GameObject particle = Instantiate(respawnParticlePrefabs[i],
                    gameObject.transform);
                // x and z come from the vase, while y keeps the height at which the particle was
                // created.
                particle.transform.position = new Vector3(vase.transform.position.x,
                    particle.transform.position.y, vase.transform.position.z);
            }
        }
    }

    private void Start() {
        if (transform.childCount > 0) {
            vase = transform.GetChild(0).gameObject;
        }
    }
}

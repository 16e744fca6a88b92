/*
 * Spawns every dust effect prefab 0.3 units above the object, plus every explosion prefab at the
 * same spot when IsExplosiv has been set to true.
 */
using UnityEngine;

public class VaseParticleEffect : MonoBehaviour {
    [SerializeField]
    private GameObject[] dustEffects;

    [SerializeField]
    private GameObject[] explosionEffect;

    private bool isExplosiv;

    public bool IsExplosiv { set { this.isExplosiv = value; } }

    /// <summary>
    /// Each instance is a child of this object, so it follows the object and is destroyed with it;
    /// its position is then set in world space.
    /// </summary>
    public void PlayParticleEffect() {
        GameObject dustParticle, explosionParticle;
        Vector3 dustPositionOffset = new Vector3(0.0f, 0.3f, 0.0f);
        for (int i = 0; i < this.dustEffects.Length; i++) {
            dustParticle = Instantiate(this.dustEffects[i],
                this.gameObject.transform);
            dustParticle.transform.position = this.gameObject.transform.position +
                dustPositionOffset;
        }

        if (isExplosiv) {
            for (int i = 0; i < this.explosionEffect.Length; i++) {
                explosionParticle = Instantiate(this.explosionEffect[i],
                    this.gameObject.transform);
                explosionParticle.transform.position = this.gameObject.transform.position +
                dustPositionOffset;
            }
        }
    }
}

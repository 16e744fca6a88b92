/*
 * Spawns particle prefabs under the character. A one-off walking effect is replaced on each call.
 * Footstep effects are re-spawned every footstepInterval seconds by a self-rescheduling Invoke
 * loop, which StartFootsteps begins and StopFootsteps ends.
 */
using UnityEngine;

public class CharacterParticles : MonoBehaviour
{
    [SerializeField] GameObject[] walkingParticles;
    [SerializeField] GameObject[] footstepsParticles;
    GameObject activeWalkingParticle;
    GameObject footstepParticle;
    bool createFootsteps;
    float footstepInterval = 0.3f;

    public void PlayRandomWalkingParticle()
    {
        if (activeWalkingParticle != null)
        {
            Destroy(activeWalkingParticle);
            activeWalkingParticle = null;
        }
        if (activeWalkingParticle == null && walkingParticles.Length > 0)
        {
            activeWalkingParticle = Instantiate(walkingParticles[Random.Range(0, walkingParticles.Length)], gameObject.transform);
            // Spawned effects are parented to this transform and sit 0.8 units below its origin,
            // so they follow the character.
            activeWalkingParticle.transform.localPosition = new Vector3(0, -0.8f, 0);
        }
    }

    public void StartFootsteps()
    {
        createFootsteps = true;
        PlayRandomFootStep();

    }

    public void StopFootsteps()
    {
        if (footstepParticle != null) Destroy(footstepParticle);
        createFootsteps = false;
        CancelInvoke("PlayRandomFootStep");
    }


    void PlayRandomFootStep()
    {
        // The flag check stops a call that is already queued from spawning or rescheduling once
        // StopFootsteps has run.
        if (!createFootsteps) return;

        if (footstepsParticles.Length > 0)
        {
            // Only the latest footstep is kept in footstepParticle, so StopFootsteps destroys just
            // that one and leaves earlier spawns alone.
            footstepParticle = Instantiate(footstepsParticles[Random.Range(0, footstepsParticles.Length)], gameObject.transform);
            footstepParticle.transform.localPosition = new Vector3(0, -0.8f, 0);
        }
        Invoke("PlayRandomFootStep", footstepInterval);
    }
}

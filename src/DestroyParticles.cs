/*
 * Removes its own GameObject once the particles' start lifetime plus an extra grace period has
 * passed.
 */
using UnityEngine;
using System.Collections;

public class DestroyParticles : MonoBehaviour
{
    public float grace;
    public ParticleSystem particles;

    void Start()
    {
        // The delay uses the particle start lifetime plus grace; for example, a 2 second lifetime
        // and 0.5 grace destroy the object after 2.5 seconds.
        float timeToDie = particles.startLifetime;
        StartCoroutine(DestroyIn(timeToDie + grace));
    }

    IEnumerator DestroyIn(float timeToDie)
    {
        yield return new WaitForSeconds(timeToDie);
        Destroy(this.gameObject);
    }
}

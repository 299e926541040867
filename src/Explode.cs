/*
 * Plays the attached particle system on spawn and destroys the object one second after the
 * system's duration.
 */
using UnityEngine;

public class Explode : MonoBehaviour
{

    void Start()
    {
        Explosion();
    }
    void Explosion()
    {
        ParticleSystem thisParticleSystem = GetComponent<ParticleSystem>();
        thisParticleSystem.Play();
        Destroy(gameObject, thisParticleSystem.duration + 1f);
    }
}

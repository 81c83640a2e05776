/*
 * Plays groups of particle effects for three moments of a rabbit's hop: charge, take-off and
 * landing. Each method starts every system in its own Inspector-set array.
 */
using UnityEngine;

public class RabbitAnimatorController : MonoBehaviour
{
    public ParticleSystem[] chargeParticles;
    public ParticleSystem[] takeOffParticles;
    public ParticleSystem[] landingParticles;
    public GameObject imageFader;

    void Charge()
    {
        foreach (ParticleSystem fx in chargeParticles)
        {
            fx.Play();
        }
    }

    void TakeOff()
    {
        foreach (ParticleSystem fx in takeOffParticles)
        {
            fx.Play();
        }
    }

    void Landing()
    {
        foreach (ParticleSystem fx in landingParticles)
        {
            fx.Play();
        }
    }
}

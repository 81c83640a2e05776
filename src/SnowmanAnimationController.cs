/*
 * Drives a snowman's effects: Charge and Discharge play every particle system in their arrays, and
 * Melt switches the puddle on and then starts its animation.
 */
using UnityEngine;
using drataVio.core;

public class SnowmanAnimationController : MonoBehaviour
{
    public ParticleSystem[] chargeParticles;
    public ParticleSystem[] shootParticles;
    public Animation puddle;

    void Charge()
    {
        foreach (ParticleSystem fx in chargeParticles)
        {
            fx.Play();
        }
    }

    void Discharge()
    {
        foreach (ParticleSystem fx in shootParticles)
        {
            fx.Play();
        }
    }
           
    void Melt()
    {
        puddle.SetActive(true);
        puddle.Play();
    }
}

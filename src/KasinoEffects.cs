/*
 * Starts every fountain emitter at once and schedules Lights one second later with Invoke. Lights
 * shows the dots and, when a lights animator is assigned, triggers it and plays the focus sound.
 * HideEffects cancels a pending Lights first, so a hide within that second keeps the dots off.
 */
using UnityEngine;

public class KasinoEffects : MonoBehaviour, IEffectsController
{
	public ParticleSystem[] fountainParticle;

	public Animator lightsAnimator;

    public GameObject dotsEffect;

    public void ShowEffects()
    {
        for (int i = 0; i < fountainParticle.Length; i++)
        {
            ParticleSystem.EmissionModule em = fountainParticle[i].emission;
            em.enabled = true;
        }

        
        // Cancelling before rescheduling keeps repeated ShowEffects calls to a single pending
        // Lights.
        CancelInvoke("Lights");
        Invoke("Lights", 1f);     
    }

    void Lights()
    {
        dotsEffect.SetActive(true);
        if (lightsAnimator != null)
        {
            lightsAnimator.SetTrigger("Start");
            PlaySound();
        }
    }

    public void HideEffects()
    {
        CancelInvoke("Lights");
        for (int i = 0; i < fountainParticle.Length; i++)
        {
            ParticleSystem.EmissionModule em = fountainParticle[i].emission;
            em.enabled = false;
        }

        dotsEffect.SetActive(false);
    }

    public void PlaySound()
    {
        if (SoundManager.instance != null && !PanCameraController.animationIsPlaying)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.FOCUS_CASINO_0, 0f);
        }
    }

}

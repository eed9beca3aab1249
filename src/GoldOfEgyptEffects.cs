/*
 * Runs a timed reveal through IEffectsController. The Shiny coroutine shows a flash, opens the
 * wings after 0.5 s, and after another 0.5 s shows the dots, turns on every fire emitter and
 * starts the optional lights with sound. It hides the flash 1 s later. HideEffects undoes each
 * step and stops the coroutine midway.
 */
using System.Collections;
using UnityEngine;

public class GoldOfEgyptEffects : MonoBehaviour, IEffectsController
{
	public ParticleSystem[] fireEffects;

	public Animator wingsAnim;

	public GameObject shinyEffect;

    public GameObject dotsEffect;

	public Animator lightsAnimator;

    public void ShowEffects()
    {
        // Restarting by name drops a half-finished sequence, so its steps are not run twice in
        // parallel.
        StopCoroutine("Shiny");
        StartCoroutine("Shiny");
    }

    IEnumerator Shiny()
    {
        shinyEffect.SetActive(true);

        yield return new WaitForSeconds(0.5f);

        wingsAnim.SetBool("openWings", true);

        yield return new WaitForSeconds(0.5f);

        dotsEffect.SetActive(true);

        for (int i = 0; i < fireEffects.Length; i++)
        {
            // EmissionModule is a struct view over the particle system, so setting enabled on this
            // local copy still changes the emitter.
            ParticleSystem.EmissionModule em = fireEffects[i].emission;
            em.enabled = true;
        }

        if(lightsAnimator != null)
        {
            lightsAnimator.SetTrigger("Start");
            PlaySound();
        }

        yield return new WaitForSeconds(1f);

        shinyEffect.SetActive(false);
    }

    public void HideEffects()
    {
        for (int i = 0; i < fireEffects.Length; i++)
        {
            ParticleSystem.EmissionModule em = fireEffects[i].emission;
            em.enabled = false;
        }

        wingsAnim.SetBool("openWings", false);
        StopCoroutine("Shiny");
        shinyEffect.SetActive(false);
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

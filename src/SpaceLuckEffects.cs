/*
 * Ambient effects for one room. ShowEffects turns the effects object on after a one-second delay
 * and, if a lights animator is assigned, starts it and plays the focus sound. HideEffects cancels
 * any pending delay and turns the object off immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpaceLuckEffects : MonoBehaviour, IEffectsController
{
    public GameObject effects;
    public Animator lightsAnimator;

    public void ShowEffects()
    {
        StopCoroutine("EnableEffects");
        StartCoroutine("EnableEffects");
    }

    private IEnumerator EnableEffects()
    {

        yield return new WaitForSeconds(1.0f);

        effects.SetActive(true);

        if (lightsAnimator != null)
        {
            lightsAnimator.SetTrigger("Start");
            PlaySound();
        }

    }

    public void HideEffects()
    {
        StopCoroutine("EnableEffects");
        effects.SetActive(false);

    }

    public void PlaySound()
    {    
        // No sound while the room intro pan is still running.
        if (SoundManager.instance != null && PanCameraController.animationIsPlaying == false)
        {            
            SoundManager.instance.PlaySoundWithDelay(SoundType.FOCUS_CASINO_0, 0);
        }
    }
}

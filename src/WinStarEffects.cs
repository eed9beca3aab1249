/*
 * Ambient effects for one room. ShowEffects waits one second, activates the effects object and, if
 * a lights animator is set, fires its start trigger and plays the focus sound. HideEffects cancels
 * the wait and deactivates the object immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WinStarEffects : MonoBehaviour,IEffectsController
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
        // No sound plays while the room intro pan is playing.
        if (SoundManager.instance != null && PanCameraController.animationIsPlaying == false)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.FOCUS_CASINO_0, 0);
        }
    }
}

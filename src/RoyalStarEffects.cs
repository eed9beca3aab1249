/*
 * Ambient effects for one room: ShowEffects activates the effects object after a one-second delay
 * and, when a lights animator is assigned, fires its start trigger and plays the focus sound.
 * HideEffects cancels the delay and deactivates at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoyalStarEffects : MonoBehaviour,IEffectsController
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
        // Silent while the room intro pan is playing.
        if (SoundManager.instance != null && PanCameraController.animationIsPlaying == false)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.FOCUS_CASINO_0, 0);
        }
    }
}

/*
 * Ambient effects for one room. After a one-second delay, ShowEffects activates the effects object
 * and, when a lights animator exists, triggers it and plays the focus sound. HideEffects stops
 * that delay and deactivates the object right away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SphynxEffects : MonoBehaviour, IEffectsController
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
        // Muted while the room intro pan is playing.
        if (SoundManager.instance != null && PanCameraController.animationIsPlaying == false)
        {    
            SoundManager.instance.PlaySoundWithDelay(SoundType.FOCUS_CASINO_0, 0);
        }
    }
}

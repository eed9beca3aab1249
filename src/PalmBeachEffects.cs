/*
 * Drives one room's ambient effects. Showing expands two leaf animators at once, then after one
 * second activates the effects object and, if a lights animator is assigned, fires its start
 * trigger with a sound. Hiding cancels the pending delay and collapses everything immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PalmBeachEffects : MonoBehaviour, IEffectsController
{
    public GameObject effects;
    public Animator leaf1;
    public Animator leaf2;

    public Animator lightsAnimator;

    public void ShowEffects()
    {

        // Restarting by name cancels a delay still pending from an earlier show, so repeated calls
        // never run two copies.
        StopCoroutine("EnableEffects");
        StartCoroutine("EnableEffects");
    }

    private IEnumerator EnableEffects()
    {

        leaf1.SetBool("Expand", true);
        leaf2.SetBool("Expand", true);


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
        leaf1.SetBool("Expand", false);
        leaf2.SetBool("Expand", false);
    }

    public void PlaySound()
    {
        // Stays silent while the room intro pan is still playing.
        if (SoundManager.instance!=null && PanCameraController.animationIsPlaying == false)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.FOCUS_CASINO_0, 0);
        }
    }
}

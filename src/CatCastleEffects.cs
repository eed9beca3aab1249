/*
 * Plays and reverses a building's focus effects through IEffectsController. ShowEffects raises
 * every flag and unlocks the guards at once, then a coroutine shows the dots and starts the
 * optional lights after 1.1 seconds. HideEffects lowers the flags, cancels a pending coroutine and
 * hides the dots.
 */
using System.Collections;
using UnityEngine;

public class CatCastleEffects : MonoBehaviour, IEffectsController
{
	public Animator guardsAnimator;

	public Animator[] flagAnimator;

    public GameObject dotsFX;

	public Animator lightsAnimator;

    public void ShowEffects()
    {
        for (int i = 0; i < flagAnimator.Length; i++)
        {
            flagAnimator[i].SetBool("showFlag", true);
        }
        guardsAnimator.SetBool("Unlock", true);
        // Stopping by name before starting means repeated ShowEffects calls keep only one timer,
        // so the lights trigger and sound fire once.
        StopCoroutine("EnableDots");
        StartCoroutine("EnableDots");
    }

    IEnumerator EnableDots()
    {
        yield return new WaitForSeconds(1.1f);

        dotsFX.SetActive(true);

        // Without a lights animator the dots still appear, but no trigger is set and no sound
        // plays.
        if(lightsAnimator != null)
        {
            lightsAnimator.SetTrigger("Start");
            PlaySound();
        }
    }

    public void HideEffects()
    {
        for (int i = 0; i < flagAnimator.Length; i++)
        {
            flagAnimator[i].SetBool("showFlag", false);
        }

        guardsAnimator.SetBool("Unlock", false);
        StopCoroutine("EnableDots");
        dotsFX.SetActive(false);
    }

    public void PlaySound()
    {
        if (SoundManager.instance != null && !PanCameraController.animationIsPlaying)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.FOCUS_CASINO_0, 0f);
        }
    }


}

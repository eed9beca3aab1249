using UnityEngine;

public class PlaySoundsHats : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

   

    /// <summary>
    /// Does nothing when no SoundManager exists.
    /// </summary>
    public void PlayHatSound()
    {
        if (SoundManager.instance != null)
            SoundManager.instance.PlaySoundWithDelay(SoundType.GAME_OVER_WINNER, 0);
    }
}

/*
 * Each public method stores one flag and recomputes the sources from all five flags, so settings,
 * ads, dialogs and game over combine rather than overwrite each other, and the order of calls does
 * not change the result.
 */
using UnityEngine;

/// <summary>
/// Plays the audio mixer's part on SoundManager's sources: the settings mute the effects or the
/// music, ads mute both, and an open dialog or the game-over screen lowers the music.
/// </summary>
public class MixerController : MonoBehaviour
{
    public static MixerController instance;

    public float musicVolume = 1f;
    public float loweredMusicVolume = 0.3f;

    private bool soundOn = true;
    private bool musicOn = true;
    private bool blockedForAds = false;
    private bool dialogShown = false;
    private bool gameOverShown = false;

    private void Awake()
    {
        instance = this;
    }

    public void SetSoundOnOff(bool on)
    {
        soundOn = on;
        SetSources();
    }

    public void SetMusicOnOff(bool on)
    {
        musicOn = on;
        SetSources();
    }

    public void DialogShown()
    {
        dialogShown = true;
        SetSources();
    }

    public void DialogClosed()
    {
        dialogShown = false;
        SetSources();
    }

    public void BlockSoundsForAds()
    {
        blockedForAds = true;
        SetSources();
    }

    public void UnblockSoundsForAds()
    {
        blockedForAds = false;
        SetSources();
    }

    public void GameOverStarted()
    {
        gameOverShown = true;
        SetSources();
    }

    public void GameOverEnded()
    {
        gameOverShown = false;
        SetSources();
    }

    /// <summary>
    /// Returns without effect while SoundManager is missing; the flags stay set and apply on the
    /// next call that finds it.
    /// </summary>
    void SetSources()
    {
        if (SoundManager.instance == null)
        {
            return;
        }
        for (int i = 0; i < SoundManager.instance.effectSources.Length; i++)
        {
            // Ads win over the setting: with soundOn true and blockedForAds true the effects stay
            // muted until UnblockSoundsForAds.
            SoundManager.instance.effectSources[i].mute = !soundOn || blockedForAds;
        }
        SoundManager.instance.musicSource.mute = !musicOn || blockedForAds;
        // Dialog and game over share one lowered level, so closing a dialog during game over keeps
        // loweredMusicVolume (0.3 by default) until GameOverEnded.
        SoundManager.instance.musicSource.volume = dialogShown || gameOverShown ? loweredMusicVolume : musicVolume;
    }
}

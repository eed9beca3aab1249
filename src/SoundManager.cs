using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    /// <summary>
    /// One clip per SoundType, at the index of its value.
    /// </summary>
    public AudioClip[] clips;

    /// <summary>
    /// The music PlayMusic(int) plays for each index: 0 the lobby's theme, 1 the match music.
    /// </summary>
    public SoundType[] musicTracks = { SoundType.MENU_THEME, SoundType.GAMEPLAY_MUSIC };

    /// <summary>
    /// One source per SoundType, so a sound can be stopped without cutting the others.
    /// MixerController mutes these and the music source.
    /// </summary>
    [HideInInspector]
    public AudioSource[] effectSources;
    [HideInInspector]
    public AudioSource musicSource;

    public SoundType lastMusicPlayed;

    private void Awake()
    {
        instance = this;

        effectSources = new AudioSource[System.Enum.GetValues(typeof(SoundType)).Length];
        for (int i = 0; i < effectSources.Length; i++)
        {
            effectSources[i] = gameObject.AddComponent<AudioSource>();
            effectSources[i].playOnAwake = false;
        }

        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.playOnAwake = false;
        musicSource.loop = true;
    }

    /// <summary>
    /// The lobby's theme starts with the game; MainSceneFlowControll leaves the music alone on the
    /// first entry to the lobby.
    /// </summary>
    private void Start()
    {
        PlayMusic(SoundType.MENU_THEME);
    }

    public void PlaySound(SoundType sound)
    {
        PlaySoundWithDelay(sound);
    }

    /// <summary>
    /// Playing a sound again restarts it. A muted source plays silently, so turning sound back on
    /// does not need the sound to be played again.
    /// </summary>
    public void PlaySoundWithDelay(SoundType sound, float delay = 0)
    {
        AudioSource source = effectSources[(int)sound];
        source.clip = clips[(int)sound];
        if (delay > 0)
        {
            source.PlayDelayed(delay);
        }
        else
        {
            source.Play();
        }
    }

    public void StopSound(SoundType sound)
    {
        effectSources[(int)sound].Stop();
    }

    public void PlayMusic(int musicIndex)
    {
        PlayMusic(musicTracks[musicIndex]);
    }

    public void PlayMusic(SoundType music)
    {
        lastMusicPlayed = music;
        musicSource.clip = clips[(int)music];
        musicSource.Play();
    }
}

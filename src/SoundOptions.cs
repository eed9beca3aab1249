/// <summary>
/// Five sound options with implicit values, StopSelf zero through SkipIfAlreadyPlaying four.
/// </summary>
public enum SoundOptions
{
    StopSelf,
    StopOtherSounds,
    StopOneSpecificSound,
    FadeOutLastSound,
    SkipIfAlreadyPlaying
}

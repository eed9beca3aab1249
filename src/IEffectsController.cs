/// <summary>
/// Contract for showing and hiding effects and for playing a sound.
/// </summary>
public interface IEffectsController
{
    void ShowEffects();
    void HideEffects();
    void PlaySound();
}

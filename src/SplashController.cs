using UnityEngine;

/// <summary>
/// The splash's Animator ends with the animation event AnimationFinished, which reaches
/// FakeLoaderScreen on the same object.
/// </summary>
public class SplashController : MonoBehaviour
{
    /// <summary>
    /// 0 Engleski and the other languages, 1 Ruski, 2 Ukrajinski.
    /// </summary>
    public static int logoIndex = 0;
    /// <summary>
    /// Cleared for the premium player, who gets the splash without Emma.
    /// </summary>
    public static bool isEmma = true;

    public GameObject[] logos;
    public GameObject emmaObject;

    public void SetSplashSetings()
    {
        for (int i = 0; i < logos.Length; i++)
        {
            logos[i].SetActive(i == logoIndex);
        }
        emmaObject.SetActive(isEmma);
    }
}

using UnityEngine;

/// <summary>
/// The triple reward can be taken once per app run: using it turns the offer off.
/// </summary>
public class TripleRewardBonusController : MonoBehaviour
{
    public static TripleRewardBonusController instance;

    void Awake()
    {
        instance = this;
    }

    public void TripleBonusUsed()
    {
        Debug.Log("TripleBonusUsed");
        Constants.isTripleRewardActive = false;
    }
}

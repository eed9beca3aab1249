using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The triple-reward offer shown when the player leaves a won match. The video adds twice the
/// match's normal reward, so the win pays three times, then the player goes back to the lobby.
/// </summary>
public class TrippleRewardDialog : MonoBehaviour
{
    public static TrippleRewardDialog instance;

    /// <summary>
    /// The room reward of the last win, set by WinLoseDialog.SetPrice.
    /// </summary>
    public static int normalReward;

    void Awake()
    {
        instance = this;
    }

    public void VideoWatched()
    {
        TripleRewardBonusController.instance.TripleBonusUsed();

        int reward = normalReward * 2;
        Debug.Log("tripple reward: " + reward);
        if (CurrencyController.instance != null)
        {
            CurrencyController.instance.IncreaseNumberOfCoins(reward);
            PlayFabCustomController.instance.UpdatePlayerStatistics("Durak Weekly Leaderboard", 1, reward);
        }

        BetweenScenesController.sceneToLoad = 2;
        if (MixerController.instance != null)
        {
            MixerController.instance.GameOverEnded();
        }
        SceneManager.LoadScene(1);
    }
}

using UnityEngine;

/// <summary>
/// Decides when the missing-coins flow offers coins for a rewarded video (dialog 43) and for how
/// much: the coins still missing for the room, when a video is ready, the player is not a buyer,
/// and the gap is at most maxAmountToAward.
/// </summary>
public class WatchVideoPromotionController : MonoBehaviour
{
    public static WatchVideoPromotionController instance;

    public FirebaseConfigSO firebaseConfig;

    public int maxAmountToAward = 800;

    private int balanceNeeded;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Called when the missing-coins dialog opens with the fee of the room.
    /// </summary>
    public void DidShowMissingCoins(int balance)
    {
        balanceNeeded = balance;
    }

    int GetMissingCoins()
    {
        return balanceNeeded - Constants.currentCoinsAmount;
    }

    public bool CanShowPromo()
    {
        int missingCoins = GetMissingCoins();
        return missingCoins > 0 && missingCoins <= maxAmountToAward && Constants.hasVideoAdsReady && firebaseConfig.IsBuyer() == false;
    }

    public void FinalStep()
    {
        WatchPromotionDialog.amountToAward = GetMissingCoins();
        Debug.Log("video promotion for: " + WatchPromotionDialog.amountToAward);
        MainSceneFlowControll.instance.ShowVideoPromoDialog();
    }

    /// <summary>
    /// The video pays the missing coins, so the offer is used up until the next shortfall.
    /// </summary>
    public void VideoWatched()
    {
        balanceNeeded = 0;
    }
}

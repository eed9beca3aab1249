/*
 * Static hooks for opening or detecting another app, toasts, purchases, video and interstitial
 * ads, and event logging. Here they do nothing: both bool queries return false and every void
 * method has an empty body, so calling them has no effect beyond the returned value.
 */
using UnityEngine;

public class Binder : MonoBehaviour
{
    /// <summary>
    /// Returns false for any signature, so callers always see the open attempt as not performed.
    /// </summary>
    public static bool OpenExternalGame(string appSignature)
    {        
            return false;
    }

    /// <summary>
    /// Returns false for any signature, so any caller branching on it takes its not-installed path.
    /// </summary>
    public static bool CheckIfExternalGameInstalled(string appSignature)
    {
        return false;
    }

    public static void MiscellaneousFunctions(string appSignature)
    {
    }

    public static void MiscellaneousFunctions(string appSignature,string appSignature2)
    {
    }

    public static void ToastMessage(string appSignature)
    {
    }

    public static void StartInAppPurchase(string appSignature)
    {
    }

    public static void RestorePurchase(string appSignature)
    {
    }

    public static void CheckVideoAds(string appSignature)
    {
    }

    public static void PlayVideoAds(string appSignature)
    {
    }

    public static void ShowInterstitialAd(string appSignature)
    {

    }

    public static void ShowInterstitialAfterNative(string appSignature)
    {

    }

    /// <summary>
    /// None of the counters passed in are read by this body.
    /// </summary>
    public static void CallRWAndShopLog(string toString, int timeSpentInGame, int numberOfPlayedGames, int daysSinceInstall, int sessionNumber, int lastPlayedRoom)
    {
    }

    public static void CallEnterLog(string eventName, int timeSpentInGame, int numberOfPlayedGames, int daysSinceInstall, int sessionNumber)
    {
    }
    
    public static void LogNormalEventEverywhere(string ev)
    {
    }

    public static void LogSpecialEvent(string eventName)
    {
    }

    public static void LogSpecialEventWithValue(string eventName,string value)
    {
    }

    public static void LogEarnCurrency(string currencyName, int amount)
    {
    }

    public static void LogSpentCurrency(string currencyName,string itemName, int amount)
    {        
    }

    public static void LogEventOnAppsFlyer(string eventName)
    {
    }

    /// <summary>
    /// All ten arguments are ignored by this body.
    /// </summary>
    public static void CallPurchaseFunction(string eventName, int diamondsBalance, int coinsBalance, int timeSpentInGame,int numberOfShownDialogs,int daysSinceInstall,int lastPlayedRoom,string localTimeOfPurchase,int sessionNumber,int numberOfPlayedGames)
    {
    }
}

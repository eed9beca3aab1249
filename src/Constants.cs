/*
 * Holds game-wide state as static fields shared by the other scripts. Communication writes most of
 * them at startup from PlayerPrefs and from Android messages, and the initial values here apply
 * only until then.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Constants : MonoBehaviour {
    public static int currentCoinsAmount = 1000;
    public static int currentDiamondsAmount = 5;

    public static string coinsCurrencyID = "CO";
    public static string diamondsCurrencyID = "DI";

    public static bool isLogedOnPlayFab = false;
    public static string languagePrefsKey = "activeLanguageKey";

    public static bool musicEnabled = true;
    public static bool soundEnabled = true;
    /// <summary>
    /// Stays false until CheckLocalPermissions runs, and it defaults to enabled there.
    /// </summary>
    public static bool notificationsEnabled = false;

    /// <summary>
    /// LaunchGame replaces this value with the stored count plus one.
    /// </summary>
    public static int sessionNumber = 3;
    public static string sessionPrefsKey = "sessionPrefsKey";

    public static bool isTripleRewardActive = true;

    public static bool hasVideoAdsReady = false;
    public static bool hasNativeIntestitialReady = false;
    public static bool adsAreRemoved = false;
    public static bool nativeFullscreenShown = false;

    public static bool lastWeekLeaderboardShown = false;

    public static bool playPassAutomaticly = false;
    public static bool playGiveAutomaticly = false;

    public static bool disableTripleRewardDialog = false;

    public static bool isNewRate = false;

    public static bool appLaunchedFromFreePass = false;

    public static bool firstTimeDontLogIn = false;

    // in app bonus

    public static float inAppBonusMultiplier = 1f;
    /// <summary>
    /// Starts true, and the shown code only ever assigns true.
    /// </summary>
    public static bool isPremiumPlayer = true;

    public static bool specialOfferActive = false;

    public static string iphoneID = string.Empty;

}

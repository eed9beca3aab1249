/*
 * Bridges the game and the Android activity. Outgoing calls go through CallAndroidFunction, which
 * calls a named method with string arguments on UnityPlayer's currentActivity, and the public
 * string-argument methods act on the answers. Start copies saved PlayerPrefs settings into the
 * static Constants fields and polls rewarded-video availability every two seconds. Rewarded videos
 * store a location string before the request so that VideoAdWatched knows whom to reward. A
 * purchase that no open dialog accepts is kept in savedPurchase until CheckSavedPurchases replays
 * it through InAppPurchased.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class Communication : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one other scripts reach.
    /// </summary>
    public static Communication instance = null;
    /// <summary>
    /// Set to true in Awake and never reset in this class.
    /// </summary>
    public static bool firstSceneRuned = false;
    [HeaderAttribute("FirstScene")]
    public GameObject forcedUpdateObject = null;
    public SplashController splashController = null;
    public ScriptableTextContainer sTextContainer = null;

    public static bool testLocalNotifications = false;
    /// <summary>
    /// Build index that SceneWasLoaded compares against. Together with wasAtMain it makes
    /// MainSceneLoaded run only on the first load of that scene.
    /// </summary>
    private int mainSceneIndex = 2;
    private bool wasAtMain = false;

    // DISPLAY ADS
    private float lastTimeIntestitialWasShown = -60f;
    /// <summary>
    /// Minimum number of seconds between interstitials, counted from the last InterstitialShown.
    /// </summary>
    private float timeBetweenAds = 30f;

    [HeaderAttribute("InApps")]
    public CustomShopItemSO[] premiumInapps;
    /// <summary>
    /// Static flag paired with the instance field savedPurchase. Only one purchase can wait, so a
    /// newer undelivered purchase overwrites an older one.
    /// </summary>
    public static bool hasSavedPurchase;
    string savedPurchase = string.Empty;
    /// <summary>
    /// True only during a replay started by CheckSavedPurchases. It enables the
    /// MainSceneFlowControll fallback in InAppPurchased.
    /// </summary>
    bool isCheckingSavedInApps = false;

    public GeneralGameSettingsSO generalSettings;

    [HeaderAttribute("Firebase")]
    public FirebaseConfigSO firebaseConfig;
    string currentInterstitialLocation = string.Empty;
    /// <summary>
    /// Written by ShowVideoAds and read by VideoAdWatched to pick the reward target.
    /// </summary>
    string currentVideoLocation = string.Empty;

    void Awake() {
        Application.targetFrameRate = 60;
        firstSceneRuned = true;
        instance = this;
    }

    /// <summary>
    /// Uses realtimeSinceStartup, so Time.timeScale has no effect. Example: an ad shown at 100 s
    /// blocks a request at 115 s (a 15 s gap) but not one at 131 s (a 31 s gap).
    /// </summary>
    private bool InterstitialIsTimeBlocked() {
        return Time.realtimeSinceStartup - lastTimeIntestitialWasShown < timeBetweenAds;
    }

    /// <summary>
    /// Skips logging when no CustomEventsController exists.
    /// </summary>
    public void LogCustomEvent(CustomEventNames eventName) {
        if (CustomEventsController.instance != null) {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }

    void Start() {
        // Invoked by method name, so renaming CheckVideoAds stops the polling without a compile
        // error. The first check runs after 0.1 s and then every 2 s.
        InvokeRepeating("CheckVideoAds", 0.1f, 2f);
        Application.runInBackground = false;
        SceneManager.sceneLoaded += SceneWasLoaded;

        // CheckLocalPermissions and CheckPremiumPlayer use MixerController.instance and
        // splashController, so both must be ready by Start.
        CheckLocalPermissions();
        CheckIfAdsAreRemoved();
        CheckMultiplier();
        CheckPremiumPlayer();

        // Replaces the value of 60 set in Awake from this point on.
        Application.targetFrameRate = 300;

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        CallAndroidFunction("GameStarted", "ssss");
    }

    /// <summary>
    /// Only the key's presence matters. Purchases write an arbitrary value under it.
    /// </summary>
    void CheckIfAdsAreRemoved() {
        if (PlayerPrefs.HasKey("AdsAreRemoved")) {
            Constants.adsAreRemoved = true;
        }
    }

    /// <summary>
    /// Only the key's presence matters. A premium player also gets isEmma cleared and the splash
    /// settings reapplied.
    /// </summary>
    void CheckPremiumPlayer() {
        if (PlayerPrefs.HasKey("isPremiumPlayer")) {
            Constants.isPremiumPlayer = true;
            SplashController.isEmma = false;
            splashController.SetSplashSetings();
        }
    }

    void CheckMultiplier() {
        // Defaults to 1, which leaves rewards unchanged for players who never bought a bonus tier.
        Constants.inAppBonusMultiplier = PlayerPrefs.GetFloat("inAppBonusMultiplier", 1f);
    }

    public void VersionVerified() {
        LaunchGame();
    }

    public void VersionNotVerified() {
        // Requires forcedUpdateObject to be assigned.
        Debug.Log("upali forced update screen");

        forcedUpdateObject.SetActive(true);
    }

    /// <summary>
    /// Gets the current activity through UnityPlayer and calls the Java method by name. The using
    /// blocks release both JNI references after each call.
    /// </summary>
    void CallAndroidFunction(string funcName, string parametar) {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.Call(funcName, parametar);
            }
        }
    }

    void CallAndroidFunction(string funcName, string parametar, string parametar2) {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
                jo.Call(funcName, parametar, parametar2);
            }
        }
    }

    /// <summary>
    /// A missing key defaults to 1, which means enabled. Only the disabled states are pushed to
    /// MixerController, so the enabled states rely on the mixer's own defaults.
    /// </summary>
    void CheckLocalPermissions() {
        const string isNotificationEnabledKey = "IsNotificationEnabledKey";
        const string isSoundEnabledKey = "IsSoundEnabledKey";
        const string isMusicEnabledKey = "IsMusicEnabledKey";

        int notificationsEnabled = PlayerPrefs.GetInt(isNotificationEnabledKey, 1);

        if (notificationsEnabled == 1) {
            Constants.notificationsEnabled = true;
        } else {
            Constants.notificationsEnabled = false;
        }
        int soundEnabled = PlayerPrefs.GetInt(isSoundEnabledKey, 1);

        if (soundEnabled == 1) {
            Constants.soundEnabled = true;
        } else {
            Constants.soundEnabled = false;
            MixerController.instance.SetSoundOnOff(false);
        }
        int musicEnabled = PlayerPrefs.GetInt(isMusicEnabledKey, 1);

        if (musicEnabled == 1) {
            Constants.musicEnabled = true;
        } else {
            Constants.musicEnabled = false;
            MixerController.instance.SetMusicOnOff(false);
        }
    }

    void LaunchGame() {
        // Increments and persists the session count: a stored 4 becomes 5 for this run and is
        // saved as 5.
        Constants.sessionNumber = PlayerPrefs.GetInt(Constants.sessionPrefsKey, 0);
        Constants.sessionNumber++;
        PlayerPrefs.SetInt(Constants.sessionPrefsKey, Constants.sessionNumber);

        FakeLoaderScreen.instance.CommunicationFinished();
    }

    void SceneWasLoaded(Scene level, LoadSceneMode mode) {
        // wasAtMain is never reset, so later reloads of the main scene do not notify the activity
        // again.
        if (level.buildIndex == mainSceneIndex && !wasAtMain) {
            wasAtMain = true;
            MainSceneLoaded();
        }
    }

    public void SetAutomaticGiveAndPass(string arg) {
        Constants.playGiveAutomaticly = true;
        Constants.playPassAutomaticly = true;
    }

    public void ChartboostShown(string arg) {
    }

    public void SetInAppPrice(string param) {
        // The limit of 2 keeps any further "#@#" inside the price. Example: "inApp2#@#1.99" gives
        // ["inApp2", "1.99"]. Without the separator parts has a single element, and parts[1]
        // throws for a matched key.
        string[] parts = param.Split(new[] { "#@#" }, 2, StringSplitOptions.None);

        // Keys inApp0 to inApp5 map to slots 0 to 5, inAppPiggy maps to 6 and inAppSpecial to 7,
        // so premiumInapps needs at least 8 entries. Unknown keys are ignored.
        switch (parts[0]) {
            case "inApp0": {
                premiumInapps[0].SetPriceText(parts[1]);
                break;
            }
            case "inApp1": {
                premiumInapps[1].SetPriceText(parts[1]);
                break;
            }
            case "inApp2": {
                premiumInapps[2].SetPriceText(parts[1]);
                break;
            }
            case "inApp3": {
                premiumInapps[3].SetPriceText(parts[1]);
                break;
            }
            case "inApp4": {
                premiumInapps[4].SetPriceText(parts[1]);
                break;
            }
            case "inApp5": {
                premiumInapps[5].SetPriceText(parts[1]);
                break;
            }
            case "inAppPiggy": {
                premiumInapps[6].SetPriceText(parts[1]);
                break;
            }
            case "inAppSpecial": {
                premiumInapps[7].SetPriceText(parts[1]);
                break;
            }
        }
    }

    public void InAppPurchased(string typeOfInapp) {
        // Any call marks the player as premium, including unknown types and replays.
        PlayerPrefs.SetString("isPremiumPlayer", "isPremiumPlayer");
        Constants.isPremiumPlayer = true;

        // Becomes true once some receiver takes the reward. If it stays false, the purchase is
        // saved for a later replay.
        bool dialogCorrectlyReceivedInApp = false;

        switch (typeOfInapp) {
            case "PiggyBank": {
                CustomEventsController.instance.PurchaseSuccesfull("Inapp_break_piggy_bank_purchased");

                if (PiggyBankDialog.instance != null) {
                    PiggyBankDialog.instance.BreakPiggyBankPurchased();
                    dialogCorrectlyReceivedInApp = true;
                }

                // Unlike the diamond cases, this case has no MainSceneFlowControll fallback, so a
                // replay without PiggyBankDialog is saved again.
                if (isCheckingSavedInApps) {
                    isCheckingSavedInApps = false;
                }
                break;
            }
            case "DiamondsInapp0": {
                CustomEventsController.instance.PurchaseSuccesfull("Inapp_10_diamonds_purchased");

                // If both the shop and the top-up dialog are active, each one receives
                // DiamondsBought.
                if (ShopDialog.instance != null && ShopDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    ShopDialog.instance.DiamondsBought(0);
                }

                if (TopUpMissingDiamondsDialog.instance != null && TopUpMissingDiamondsDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    TopUpMissingDiamondsDialog.instance.DiamondsBought(0);
                }

                // Only during a replay, and only if no dialog took the reward, is it handed to
                // MainSceneFlowControll. This requires its instance to exist.
                if (isCheckingSavedInApps) {
                    isCheckingSavedInApps = false;
                    if (!dialogCorrectlyReceivedInApp) {
                        dialogCorrectlyReceivedInApp = true;
                        MainSceneFlowControll.instance.DiamondsBought(0);
                    }
                }
                break;
            }
            case "DiamondsInapp1": {
                CustomEventsController.instance.PurchaseSuccesfull("Inapp_52_diamonds_purchased");

                if (ShopDialog.instance != null && ShopDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    ShopDialog.instance.DiamondsBought(1);
                }

                if (TopUpMissingDiamondsDialog.instance != null && TopUpMissingDiamondsDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    TopUpMissingDiamondsDialog.instance.DiamondsBought(1);
                }

                if (isCheckingSavedInApps) {
                    isCheckingSavedInApps = false;
                    if (!dialogCorrectlyReceivedInApp) {
                        dialogCorrectlyReceivedInApp = true;
                        MainSceneFlowControll.instance.DiamondsBought(1);
                    }
                }
                break;
            }
            case "DiamondsInapp2": {
                CustomEventsController.instance.PurchaseSuccesfull("Inapp_105_diamonds_purchased");

                if (ShopDialog.instance != null && ShopDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    ShopDialog.instance.DiamondsBought(2);
                }

                if (TopUpMissingDiamondsDialog.instance != null && TopUpMissingDiamondsDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    TopUpMissingDiamondsDialog.instance.DiamondsBought(2);
                }

                // Tiers 2 to 5 and the special offer also remove ads and raise the multiplier.
                // These lines run before the delivery check, so they run on a pass whose purchase
                // then gets saved and again when that purchase is replayed.
                Constants.adsAreRemoved = true;
                PlayerPrefs.SetString("AdsAreRemoved", "sss");
                IncreaseMultiplierBonus(0.5f);

                if (isCheckingSavedInApps) {
                    isCheckingSavedInApps = false;
                    if (!dialogCorrectlyReceivedInApp) {
                        dialogCorrectlyReceivedInApp = true;
                        MainSceneFlowControll.instance.DiamondsBought(2);
                    }
                }
                break;
            }
            case "DiamondsInapp3": {
                CustomEventsController.instance.PurchaseSuccesfull("Inapp_215_diamonds_purchased");

                if (ShopDialog.instance != null && ShopDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    ShopDialog.instance.DiamondsBought(3);
                }

                if (TopUpMissingDiamondsDialog.instance != null && TopUpMissingDiamondsDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    TopUpMissingDiamondsDialog.instance.DiamondsBought(3);
                }

                Constants.adsAreRemoved = true;
                PlayerPrefs.SetString("AdsAreRemoved", "sss");
                // An increment of 1.0 doubles the current multiplier.
                IncreaseMultiplierBonus(1.0f);

                if (isCheckingSavedInApps) {
                    isCheckingSavedInApps = false;
                    if (!dialogCorrectlyReceivedInApp) {
                        dialogCorrectlyReceivedInApp = true;
                        MainSceneFlowControll.instance.DiamondsBought(3);
                    }
                }
                break;
            }
            case "DiamondsInapp4": {
                CustomEventsController.instance.PurchaseSuccesfull("Inapp_550_diamonds_purchased");

                if (ShopDialog.instance != null && ShopDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    ShopDialog.instance.DiamondsBought(4);
                }

                if (TopUpMissingDiamondsDialog.instance != null && TopUpMissingDiamondsDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    TopUpMissingDiamondsDialog.instance.DiamondsBought(4);
                }

                Constants.adsAreRemoved = true;
                PlayerPrefs.SetString("AdsAreRemoved", "sss");
                IncreaseMultiplierBonus(1.5f);

                if (isCheckingSavedInApps) {
                    isCheckingSavedInApps = false;
                    if (!dialogCorrectlyReceivedInApp) {
                        dialogCorrectlyReceivedInApp = true;
                        MainSceneFlowControll.instance.DiamondsBought(4);
                    }
                }
                break;
            }
            case "DiamondsInapp5": {
                CustomEventsController.instance.PurchaseSuccesfull("Inapp_1150_diamonds_purchased");

                if (ShopDialog.instance != null && ShopDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    ShopDialog.instance.DiamondsBought(5);
                }

                if (TopUpMissingDiamondsDialog.instance != null && TopUpMissingDiamondsDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    TopUpMissingDiamondsDialog.instance.DiamondsBought(5);
                }

                Constants.adsAreRemoved = true;
                PlayerPrefs.SetString("AdsAreRemoved", "sss");
                // An increment of 2.5 multiplies the current value by 3.5.
                IncreaseMultiplierBonus(2.5f);

                if (isCheckingSavedInApps) {
                    isCheckingSavedInApps = false;
                    if (!dialogCorrectlyReceivedInApp) {
                        dialogCorrectlyReceivedInApp = true;
                        MainSceneFlowControll.instance.DiamondsBought(5);
                    }
                }
                break;
            }
            case "SpecialOffer": {
                CustomEventsController.instance.PurchaseSuccesfull("Inapp_special_offer_purchased");

                if (ShopDialog.instance != null && ShopDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    ShopDialog.instance.DiamondsBought(6);
                }

                if (TopUpMissingDiamondsDialog.instance != null && TopUpMissingDiamondsDialog.instance.screenIsActive) {
                    dialogCorrectlyReceivedInApp = true;
                    TopUpMissingDiamondsDialog.instance.DiamondsBought(6);
                }

                Constants.adsAreRemoved = true;
                PlayerPrefs.SetString("AdsAreRemoved", "sss");
                IncreaseMultiplierBonus(0.5f);

                // Both controllers are optional and are only notified if present.
                if (SpecialOfferController.instance != null) {
                    SpecialOfferController.instance.SpecialOfferPurchased();
                }

                if (ShopSectionController.instance != null) {
                    ShopSectionController.instance.RefreshIcon();
                }

                if (isCheckingSavedInApps) {
                    isCheckingSavedInApps = false;
                    if (!dialogCorrectlyReceivedInApp) {
                        dialogCorrectlyReceivedInApp = true;
                        MainSceneFlowControll.instance.DiamondsBought(6);
                    }
                }
                break;
            }
        }

        if (!dialogCorrectlyReceivedInApp) {
            SavePurchaseForLater(typeOfInapp);
        }
    }

    /// <summary>
    /// Keeps only the type string. A second undelivered purchase replaces the first.
    /// </summary>
    void SavePurchaseForLater(string type) {
        Debug.Log("SavePurchaseForLater: " + type);
        hasSavedPurchase = true;
        savedPurchase = type;
    }

    public void CheckSavedPurchases() {
        // The flag is cleared before the replay. If the replay also finds no receiver,
        // SavePurchaseForLater sets it again.
        if (hasSavedPurchase) {
            hasSavedPurchase = false;
            isCheckingSavedInApps = true;
            InAppPurchased(savedPurchase);
        }
    }

    void IncreaseMultiplierBonus(float increment) {
        // Bonuses compound: starting from 1, tier 2 (0.5) gives 1.5, and then tier 3 (1.0) gives
        // 3.0. The result is persisted for CheckMultiplier.
        Constants.inAppBonusMultiplier *= (increment + 1f);
        PlayerPrefs.SetFloat("inAppBonusMultiplier", Constants.inAppBonusMultiplier);
    }

    public void SetLanguageAndStartGame(string lang) {
        Debug.Log("SetLanguageAndStartGame");

        // The first language received is stored and kept, so later calls cannot change it. From
        // here on the key always exists, so neither default below is used.
        if (!PlayerPrefs.HasKey(Constants.languagePrefsKey)) {
            PlayerPrefs.SetString(Constants.languagePrefsKey, lang);
        }

        sTextContainer.LoadTextFromXMLString(PlayerPrefs.GetString(Constants.languagePrefsKey, "Ruski"));

        string activeLanguage = PlayerPrefs.GetString(Constants.languagePrefsKey, "Engleski");
        // Picks the splash logo index: 1 and 2 for the two named languages, 0 for any other.
        if (activeLanguage == "Ruski") {
            SplashController.logoIndex = 1;
        } else if (activeLanguage == "Ukrajinski") {
            SplashController.logoIndex = 2;
        } else {
            SplashController.logoIndex = 0;
        }

        splashController.SetSplashSetings();

        // Runs after the text and splash are set up.
        CustomTimeController.instance.GameHasStartedCheckInternet();
    }

    public void AppLaunchedFromFreePass(string arg) {
        Constants.appLaunchedFromFreePass = true;

        // If the main scene controller is not loaded yet, the flag is left for later code to read.
        if (MainSceneFlowControll.instance != null) {
            MainSceneFlowControll.instance.CheckFreePass();
        }
    }

    public void SetNotificationTest(string arg) {
        testLocalNotifications = true;
    }

    public void SetIphoneID(string id) {
        Constants.iphoneID = id;
    }

    //FROM JAVA INTERSTITIAL

    public void InterstitialShown(string arg) {
        // Starts the cooldown that InterstitialIsTimeBlocked checks.
        lastTimeIntestitialWasShown = Time.realtimeSinceStartup;
        MixerController.instance.BlockSoundsForAds();
    }

    public void InterstitialClosed(string arg) {
        MixerController.instance.UnblockSoundsForAds();
    }

    public void InterstitialClicked(string arg) {

    }

    /// <summary>
    /// Counts as an interstitial: it goes through InterstitialShown, which starts the cooldown and
    /// blocks sounds.
    /// </summary>
    public void ShowNativeAdsAfterInterstitial(string arg) {
        if (Constants.hasNativeIntestitialReady) {
            NativeInterstitialController.instance.ShowNativeInterstitialAd(arg);
            InterstitialShown(arg);
        }
    }

    //FROM JAVA VIDEO ADDS

    public void VideoAdsChecked(string hasVideo) {
        // Only the exact string "hasVideo" counts as available. Any other value clears the flag.
        if (hasVideo == "hasVideo") {
            Debug.Log("VideoAdsChecked HAS VIDEO");
            Constants.hasVideoAdsReady = true;
        } else {
            Debug.Log("VideoAdsChecked NO VIDEO");
            Constants.hasVideoAdsReady = false;
        }
    }

    public void VideoAdWatched(string arg) {
        Debug.Log("VideoAdWatched: " + currentVideoLocation);
        // An unknown or empty location gives no reward, but RewardedAllDone is still logged. Apart
        // from the promotion event logging, the dialog instances are not null-checked.
        switch (currentVideoLocation) {

            case "spin_main":
            LogCustomEvent(CustomEventNames.lucky_spin_video_complete);
            LogCustomEvent(CustomEventNames.rw_spin_main_done);
            PreSpinDialog.instance.VideoWatchedForSpin();
            break;

            case "spin_again":
            LogCustomEvent(CustomEventNames.lucky_spin_video_complete);
            LogCustomEvent(CustomEventNames.rw_spin_again_done);
            PreSpinDialog.instance.VideoWatchedForSpin();
            break;

            case "tripple_rw_game_over":
            LogCustomEvent(CustomEventNames.rw_tripple_reward_game_over_done);
            WinLoseDialog.instance.VideoWatched();
            break;

            case "tripple_rw_game_screen":
            LogCustomEvent(CustomEventNames.rw_tripple_reward_game_screen_done);
            TrippleRewardDialog.instance.VideoWatched();
            break;

            case "shop_dialog":
            LogCustomEvent(CustomEventNames.rw_shop_dialog_done);
            ShopDialog.instance.VideoWatched();
            break;

            case "video_promotion":
            if (CustomEventsController.instance != null) {
                // The award amount is sent as a string together with the event name.
                CustomEventsController.instance.LogCustomEventWithAmount(CustomEventNames.rw_video_promotion_done.ToString(), WatchPromotionDialog.amountToAward.ToString());
            }
            WatchPromotionDialog.instance.VideoWatchedForPromotion();
            break;
        }
        if (CustomEventsController.instance != null) {
            CustomEventsController.instance.RewardedAllDone();
        }
    }

    public void VideoAdShown(string arg) {
        MixerController.instance.BlockSoundsForAds();
    }

    public void VideoAdDismissed(string arg) {
        MixerController.instance.UnblockSoundsForAds();
    }

    public void TurnOffSoundForVideo(string arg) {
        // AudioListener.volume is the global master volume.
        AudioListener.volume = 0f;
    }

    public void TurnOnSoundForVideo(string arg) {     
       AudioListener.volume = 1f;  
    }

    public void FirebaseSetChurn(string ch) {
        // Only "true" has an effect. No other value resets the flag.
        if (ch == "true") {
            firebaseConfig.SetChurn(true);
        }
    }

    public void FirebaseSetBuyer(string ch) {
        if (ch == "true") {
            firebaseConfig.SetBuyer(true);
        }
    }

    public void CancelNotifications() {
        CallAndroidFunction("CancelNotifications", "all");
    }

    ///////////////////////////////////////////////////// CALL THIS FROM GAME 

    void MainSceneLoaded() {
        CallAndroidFunction("MainSceneLoaded", "param");
    }

    /// <summary>
    /// Every miscellaneous event goes through a single Java method, with the event name as its
    /// first argument.
    /// </summary>
    void CallMiscellaneousFunction(string func) {
        CallAndroidFunction("MiscellaneousFunction", func);
    }

    void CallMiscellaneousFunction(string func, string param) {
        CallAndroidFunction("MiscellaneousFunction", func, param);
    }

    public void BuyDiamonds(int slot) {
        // Slots 0 to 6 use the same indices as DiamondsBought in InAppPurchased. Any other slot
        // does nothing.
        switch (slot) {
            case 0: {
                CustomEventsController.instance.StartedPurchase("Inapp_10_diamonds_click");
                StartPurchase(InAppTypes.DiamondsInapp0);
                break;
            }
            case 1: {
                CustomEventsController.instance.StartedPurchase("Inapp_52_diamonds_click");
                StartPurchase(InAppTypes.DiamondsInapp1);
                break;
            }
            case 2: {
                CustomEventsController.instance.StartedPurchase("Inapp_105_diamonds_click");
                StartPurchase(InAppTypes.DiamondsInapp2);
                break;
            }
            case 3: {
                CustomEventsController.instance.StartedPurchase("Inapp_215_diamonds_click");
                StartPurchase(InAppTypes.DiamondsInapp3);
                break;
            }
            case 4: {
                CustomEventsController.instance.StartedPurchase("Inapp_550_diamonds_click");
                StartPurchase(InAppTypes.DiamondsInapp4);
                break;
            }
            case 5: {
                CustomEventsController.instance.StartedPurchase("Inapp_1150_diamonds_click");
                StartPurchase(InAppTypes.DiamondsInapp5);
                break;
            }
            case 6: {
                CustomEventsController.instance.StartedPurchase("Inapp_special_offer_click");
                StartPurchase(InAppTypes.SpecialOffer);
                break;
            }
        }
    }

    public void NewRateDialogAvailable(string arg) {
        Constants.isNewRate = true;
    }

    public void BreakPiggyBank() {
        CustomEventsController.instance.StartedPurchase("Inapp_break_piggy_bank_click");
        StartPurchase(InAppTypes.PiggyBank);
    }

    public void StartPurchase(InAppTypes inAppType) {
        // The enum member name becomes the product string. The same names appear as the cases in
        // InAppPurchased.
        CallAndroidFunction("StartPurchase", inAppType.ToString());
    }

    public void ShowInterstitial(string arg) {
        // The location is recorded even when the checks below stop the request.
        currentInterstitialLocation = arg;

        // Checks run in a fixed order: ads removed by purchase, disabled in settings, then the
        // cooldown. The cooldown only starts when InterstitialShown arrives.
        if (Constants.adsAreRemoved) {
            Debug.Log("ads disabled with purchase");
            return;
        }
        if (!generalSettings.enableInterstitialAds) {
            Debug.Log("ads disabled in unity");
            return;
        }
        if (InterstitialIsTimeBlocked()) {
            Debug.Log("InterstitialIsTimeBlocked");
            return;
        }

        CallAndroidFunction("ShowInterstitial", arg);
    }

    public void ShowInterstitialAfterNative(string arg) {
        // Goes straight to Java without any of the checks in ShowInterstitial.
        CallAndroidFunction("ShowInterstitialAfterNative", arg);
    }

    public void CheckVideoAds() {
        // When rewarded ads are disabled, this reports "noVideo" locally without calling Java.
        if (!generalSettings.enableRewardedVideoAds) {
            Debug.Log("video ads disabled in unity");
            VideoAdsChecked("noVideo");
            return;
        }
        CallAndroidFunction("CheckVideoAds", "aaa");
    }

    public void ShowVideoAds(string arg) {
        // Must be stored before the Java call so that VideoAdWatched can route the reward.
        currentVideoLocation = arg;
        Debug.Log("ShowVideoAds: " + currentVideoLocation);
        switch (arg) {

            case "spin_main":
            LogCustomEvent(CustomEventNames.lucky_spin_video_started);
            LogCustomEvent(CustomEventNames.rw_spin_main_start);
            break;

            case "spin_again":
            LogCustomEvent(CustomEventNames.lucky_spin_video_started);
            LogCustomEvent(CustomEventNames.rw_spin_again_start);
            break;

            case "tripple_rw_game_over":
            LogCustomEvent(CustomEventNames.rw_tripple_reward_game_over_start);
            break;

            case "tripple_rw_game_screen":
            LogCustomEvent(CustomEventNames.rw_tripple_reward_game_screen_start);
            break;

            case "shop_dialog":
            LogCustomEvent(CustomEventNames.rw_shop_dialog_start);
            break;

            case "video_promotion":
            LogCustomEvent(CustomEventNames.rw_video_promotion_start);
            break;
        }

        // Logged for every location, including unknown ones.
        LogCustomEvent(CustomEventNames.rewarded_all_start);
        CallAndroidFunction("ShowVideoAds", arg);
    }

    public void DoMiscellaneousEvent(MiscellaneousEvents mEvent) {
        CallMiscellaneousFunction(mEvent.ToString());
    }

    public void DoMiscellaneousEventWithParameter(MiscellaneousEvents mEvent, string data) {
        CallMiscellaneousFunction(mEvent.ToString(), data);
    }

    public void CopyTextToClipboard(string copyText) {
        CallAndroidFunction("CopyTextToClipboard", copyText);
    }

    public void ToastMessage(string arg) {
        CallAndroidFunction("ToastMessage", arg);
    }

    public void OpenExternalGame(string bundleID) {
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager")) {

            Debug.Log(" ********LaunchOtherApp ");

            AndroidJavaObject LaunchIntent = null;

            // Any exception, such as a failed startActivity when no launch intent exists, is
            // caught and logged instead of propagating.
            try {
                LaunchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
                currentActivity.Call("startActivity", LaunchIntent);
            } catch (System.Exception e) {
                Debug.Log("exception" + e.Message);
            }

            // The intent is disposed outside the using chain because it is created inside the try
            // block.
            if (LaunchIntent != null) {
                LaunchIntent.Dispose();
            }
        }
    }

    /// <summary>
    /// Returns true only when the package manager returns a launch intent for the bundle. An
    /// exception counts as not installed.
    /// </summary>
    public bool IsAppInstalled(string bundleID) {
        using (AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager")) {

            Debug.Log(" ********LaunchOtherApp ");

            AndroidJavaObject LaunchIntent = null;

            try {
                LaunchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
            } catch (System.Exception e) {
                Debug.Log("exception" + e.Message);
            }

            if (LaunchIntent == null) {
                return false;
            }

            LaunchIntent.Dispose();
            return true;
        }
    }

    /// <summary>
    /// The three log methods differ only in which Java method receives the event.
    /// </summary>
    public void LogEvent(string ev) {
        CallAndroidFunction("LogEvent", ev);
    }

    public void LogEventOnFirebase(string ev) {
        CallAndroidFunction("LogEventOnFirebase", ev);
    }

    public void LogEventOnFlurry(string ev) {
        CallAndroidFunction("LogEventOnFlurry", ev);
    }
}

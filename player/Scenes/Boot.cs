// Scene 0: boot, with the managers that live across scene loads.
using System.Linq;
using UnityEngine;

static partial class Scenes
{
    static void Boot()
    {
        // The first scene's own screens (splash, forced update, no connection) stay behind when the
        // lobby loads; the lobby has its own copies of the splash.
        Transform ui = Build.Obj("FirstSceneCanvas").transform;
        // The splash object carries the animator, the SplashController and the FakeLoaderScreen
        // together.
        GameObject splashObject = Build.Obj("Splash", ui);
        Animator splashAnimator = splashObject.AddComponent<Animator>();
        // One event at 3 seconds calls AnimationFinished on the splash object.
        Build.Event(splashAnimator, "", 3f, "AnimationFinished");
        SplashController splash = splashObject.AddComponent<SplashController>();
        splashObject.AddComponent<FakeLoaderScreen>();
        // Three logos, and only the first starts active.
        splash.logos = Enumerable.Range(0, 3).Select(i => Build.Obj("Logo" + i, splashObject.transform, i == 0)).ToArray();
        splash.emmaObject = Build.Obj("Emma", splashObject.transform);

        ForcedUpdateScreen forcedUpdate = Build.Obj<ForcedUpdateScreen>("ForcedUpdateScreen", ui, false);
        LocalizedLabel("Message", forcedUpdate.transform, 113);
        LabeledButton("UpdateButton", forcedUpdate.transform, forcedUpdate.GoButtonClicked, 114);
        // Starts inactive and is handed to CustomTimeController, so nothing else here switches it
        // on.
        GameObject notConnected = Build.Obj("NotConnected", ui, false);
        LocalizedLabel("Title", notConnected.transform, 71);
        LocalizedLabel("Message", notConnected.transform, 72);

        // DontDestroyOnLoad keeps this root and every manager under it across scene loads.
        GameObject root = Build.Obj("Managers");
        Object.DontDestroyOnLoad(root);
        Transform m = root.transform;
        // Holds the forced-update and splash objects, which live under FirstSceneCanvas and not
        // under this root.
        Communication communication = Build.Obj<Communication>("Communication", m);
        communication.forcedUpdateObject = forcedUpdate.gameObject;
        communication.splashController = splash;
        communication.sTextContainer = GameAssets.textContainer;
        communication.premiumInapps = GameAssets.premiumInapps;
        communication.generalSettings = GameAssets.generalSettings;
        communication.firebaseConfig = GameAssets.firebaseConfig;

        SoundManager sound = Build.Obj<SoundManager>("SoundManager", m);
        // Makes one named clip per SoundType value. Enum.GetValues sorts by underlying value, so a
        // clip's index equals its value only when the values run 0, 1, 2 without gaps.
        sound.clips = System.Enum.GetValues(typeof(SoundType)).Cast<SoundType>().Select(s => new AudioClip { name = s.ToString() }).ToArray();
        Build.Obj<MixerController>("MixerController", m);
        Build.Obj<LocalisedTextsController>("LocalisedTextsController", m).sTextContainer = GameAssets.textContainer;

        CustomTimeController time = Build.Obj<CustomTimeController>("CustomTimeController", m);
        time.userSettings = GameAssets.userSettings;
        time.notConnectedFirstScene = notConnected;

        PlayFabCustomController playFab = Build.Obj<PlayFabCustomController>("PlayFabCustomController", m);
        playFab.currentVersionSettings = GameAssets.currentVersion;
        // A second version asset with only its key set, listed before the current version.
        playFab.allVersions = new[] { Build.Asset<VersionsSO>("VersionIOS", v => v.versionKey = "IOSVersion"), GameAssets.currentVersion };
        playFab.countryCodesSo = GameAssets.countryCodes;
        playFab.fakePeople = GameAssets.fakePeople;
        playFab.userSettings = GameAssets.userSettings;
        playFab.settingsFromFacebook = GameAssets.settingsFromFacebook;
        // The first access creates both leaderboard lists, which are then shared with later
        // scenes.
        playFab.peopleAroundPlayer = GameAssets.peopleAroundPlayer;
        playFab.first100Players = GameAssets.first100Players;
        Build.Obj<EmailPlayFabController>("EmailPlayFabController", m);
        Build.Obj<CustomFacebookContoller>("CustomFacebookContoller", m);

        Build.Obj<CurrencyController>("CurrencyController", m).userSettings = GameAssets.userSettings;
        Build.Obj<PiggyBankController>("PiggyBankController", m);
        PricesController prices = Build.Obj<PricesController>("PricesController", m);
        // One price range; it is both the only entry in the list and the active one.
        prices.pricesSettingsSos = new System.Collections.Generic.List<PricesSettingsSO> { GameAssets.prices };
        prices.activePriceRangeSettings = GameAssets.prices;
        prices.gamesPlayedRewards = GameAssets.gamesPlayedRewards;
        NotificationManager notifications = Build.Obj<NotificationManager>("NotificationManager", m);
        notifications.firebaseConfig = GameAssets.firebaseConfig;
        notifications.levelSettings = GameAssets.levelSettings;
        notifications.userSettings = GameAssets.userSettings;
        // ToList makes a new list, but its sixteen notification assets are the shared ones.
        notifications.notifications = GameAssets.notifications.ToList();
        Build.Obj<CustomEventsController>("CustomEventsController", m).userSettingsSo = GameAssets.userSettings;
        // Seven entries, each naming an app and its bundle; only the second adds an alternate
        // bundle.
        Build.Obj<CheckExternalApps>("CheckExternalApps", m).extApps = new[]
        {
            Build.Asset<ExternalAppsSO>("VK", a => { a.appName = CheckExternalApps.appList.VK; a.appBundle = "com.vkontakte.android"; }),
            Build.Asset<ExternalAppsSO>("Facebook", a => { a.appName = CheckExternalApps.appList.Facebook; a.appBundle = "com.facebook.katana"; a.appBundle2 = new[] { "com.facebook.lite" }; }),
            Build.Asset<ExternalAppsSO>("Instagram", a => { a.appName = CheckExternalApps.appList.Instagram; a.appBundle = "com.instagram.android"; }),
            Build.Asset<ExternalAppsSO>("Twitter", a => { a.appName = CheckExternalApps.appList.Twitter; a.appBundle = "com.twitter.android"; }),
            Build.Asset<ExternalAppsSO>("Telegram", a => { a.appName = CheckExternalApps.appList.Telegram; a.appBundle = "org.telegram.messenger"; }),
            Build.Asset<ExternalAppsSO>("Viber", a => { a.appName = CheckExternalApps.appList.Viber; a.appBundle = "com.viber.voip"; }),
            Build.Asset<ExternalAppsSO>("Line", a => { a.appName = CheckExternalApps.appList.Line; a.appBundle = "jp.naver.line.android"; }),
        };
        NativeAd(Build.Obj<NativeInterstitialController>("NativeInterstitialController", m));
        Build.Obj<LocalizeCountry>("LocalizeCountry", m).countryCodesController = GameAssets.countryCodes;
        Build.Obj<TripleRewardBonusController>("TripleRewardBonusController", m);
        Build.Obj<WatchVideoPromotionController>("WatchVideoPromotionController", m).firebaseConfig = GameAssets.firebaseConfig;
        Build.Obj<LuckySpinVideoController>("LuckySpinVideoController", m);
        Build.Obj<FirebaseCustomController>("FirebaseCustomController", m);
        Emojis emojis = Build.Obj<Emojis>("Emojis", m);
        // Both arrays hold sixteen entries, the same count as GameAssets.notifications.
        emojis.emojisBeforeNotification = new[] { "💰", "💰", "🎡", "🎡", "🎰", "🎰", "🏆", "🏆", "🥇", "🥇", "👋", "👋", "🃏", "⭐", "⭐", "🎟️" };
        emojis.emojisAfterNotification = new[] { "🤑", "🤑", "🍀", "🍀", "🎉", "🎉", "⏰", "⏰", "👑", "👑", "🙂", "🙂", "🔥", "🚀", "🚀", "🎁" };
        Build.Obj<ScreenShot>("ScreenShot", m);
        ImportFakePeople(m);
        CountryCodesImporter codes = Build.Obj<CountryCodesImporter>("CountryCodesImporter", m);
        // The importer gets the raw JSON text and the shared asset to fill.
        codes.jsonAsset = Resources.Load<TextAsset>("CountryCodes");
        codes.countries = GameAssets.countryCodes;
        // Runs last, so every reference assigned above is kept and only unset ones under Managers
        // get blank children. FirstSceneCanvas is not passed in, so its objects are left as built.
        Build.FillBlanks(root);
    }
}

/*
 * Decides what the main menu shows each time this scene loads. Start resets win/lose flags,
 * subscribes to the PlayFab currency event, measures retention and calls CheckOnStart.
 * CheckOnStart picks the log-in dialog, the fake loader or CheckDialogsOnEnter from the log-in
 * state, a saved customPlayerID and static first-entry flags. When currency arrives, the callback
 * recomputes room locks and either resumes a deferred log-in or runs CheckDialogsOnEnter, which
 * shows at most one priority dialog over the main screen. Static flags persist across scene loads,
 * so they steer each return here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainSceneFlowControll : MonoBehaviour
{
	public static bool dialogShown;

	public static MainSceneFlowControll instance;

	public ScreensController screensController;

	public DialogsController dialogsController;

    private bool skipLogIn;

    private bool tutorialFinished;

    /// <summary>
    /// These statics keep their values across scene loads in one run. Each is set false after its
    /// first use, so later returns take the non-first branches.
    /// </summary>
    public static bool firstEntryToMainScene = true;

    public static bool firstEntryToMainGuest = true;

    public static bool firstEntryWhenLogedIn = true;

    public static bool didShowBenefits;

    public GameObject behindSplash;

    public GameObject forwardSplash;

    public UserSettingsSO userSettings;

    public GameObject firstHandCasino;

    /// <summary>
    /// Prevents double subscription to the connection events, since both Start and
    /// SetListenersLater can subscribe.
    /// </summary>
    private bool listenersSet;

    public RoomSettingsSO[] roomsSettings;

    public PanCameraController panCameraController;

    /// <summary>
    /// Set once the currency state has arrived. DidFinishLogIn reads it to choose between showing
    /// the waiting loader and going straight to the entry dialogs.
    /// </summary>
    private bool didReturnCurrency;

    /// <summary>
    /// Whole days since the stored first entry, truncated; IsDay3Reward reads it.
    /// </summary>
    private int daysFromFirstEntry;

    public GameObject freePassObject;

    /// <summary>
    /// Set when CheckOnStart finds no PlayFab log-in outside the first-time path. The next currency
    /// callback consumes it and shows the log-in dialog or the fake loader instead of the entry
    /// dialogs.
    /// </summary>
    private bool isWaitingToLogIn;

    public GameObject playfabWaitingLoader;

    public GameObject waitBackground;

    public FirebaseConfigSO firebaseConfigSo;

    public ShopDialog shopDialog;

    public GameObject leaderboardObject;

    /// <summary>
    /// This flag and leaderboardShown make the next ShowMainScreen skip the splash swap, and that
    /// method clears both.
    /// </summary>
    private bool whellSpinShown;

    private bool leaderboardShown;

    public CustomShopItemSO[] diamondsInApps;

    private void Awake()
	{
		instance = this;
        Debug.Log("MainSceneFlowControll awake");
    }

    /// <summary>
    /// Room locks depend on the coin total, so they are recomputed first. Entry dialogs run only
    /// when no log-in, fake loader or settings dialog is open and no log-in is pending. A pending
    /// log-in is handled instead: with a saved customPlayerID it shows the log-in dialog and marks
    /// the guest entry done, otherwise it opens the fake loader.
    /// </summary>
    void ReturnedCurrencyStateFromPlayfab()
    {
        Debug.Log("main flow: ReturnedCurrencyStateFromPlayfab");
        didReturnCurrency = true;
        CheckRoomsSettings();

        waitBackground.SetActive(false);
        playfabWaitingLoader.SetActive(false);

        if (!LogInLoaderDialog.logInDialogActive && !FakeLoaderDialog.fakeLogInDialogActive && !SettingsDialog.settingsDialogActive && !isWaitingToLogIn)
        {
            CheckDialogsOnEnter();
        }

        if (isWaitingToLogIn)
        {
            Debug.Log("main flow:  isWaitingToLogIn");
            isWaitingToLogIn = false;
            if (PlayerPrefs.HasKey("customPlayerID"))
            {
                ShowLogInDialog();
                MainSceneFlowControll.firstEntryToMainGuest = false;
                Debug.Log("case 6");
            }
            else
            {
                ShowFakeLoaderScreen();
                Debug.Log("case 7");
            }

        }

    }

    /// <summary>
    /// CheckRetention runs before CheckOnStart, so daysFromFirstEntry is filled before
    /// CheckDialogsOnEnter reads it. Without a time controller it stays 0, and no day-3 reward is
    /// offered.
    /// </summary>
    void Start()
    {
        WinLoseDialog.isWinloseShown = false;
        WinLoseDialog.draw = false;

        // firstEntryToMainScene is still true on the first load, so the menu theme restarts only
        // on later returns, and only when another track was last played.
        if (!firstEntryToMainScene)
        {
            if (SoundManager.instance != null && SoundManager.instance.lastMusicPlayed != SoundType.MENU_THEME)
            {
                SoundManager.instance.PlayMusic(SoundType.MENU_THEME);
            }
        }

        PlayFabCustomController.instance.returnedCurrencyStateFromPlayfab.AddListener(ReturnedCurrencyStateFromPlayfab);

        if (CustomTimeController.instance != null)
        {
            CheckRetention();
        }

        // Every branch calls CheckOnStart. They differ only in clearing firstEntryToMainScene and,
        // on the very first launch, in writing the firstEntryEver key.
        if (PlayerPrefs.HasKey("firstEntryEver"))
        {
            if (firstEntryToMainScene)
            {
                MainSceneFlowControll.firstEntryToMainScene = false;
                CheckOnStart();
            }
            else
            {
                CheckOnStart();

            }
        }
        else
        {
            MainSceneFlowControll.firstEntryToMainScene = false;
            PlayerPrefs.SetString("firstEntryEver", "aaa");
            CheckOnStart();
        }

        // With no time controller, or with listeners already set, a retry is scheduled in 2 s. The
        // retry checks listenersSet again, so it never subscribes twice.
        if (CustomTimeController.instance != null && !listenersSet)
        {
            listenersSet = true;

            CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);

            if(CustomTimeController.connected && CustomTimeController.timeSetFromInternet)
            {

            }

        }
        else
        {
            Invoke("SetListenersLater", 2f);
        }

    }

    /// <summary>
    /// Acts only while screen 1, the one ShowMainScreen shows, is active: it moves the camera to
    /// room 7 and opens its pre-game dialog. The launch flag is cleared either way, so the request
    /// is handled once.
    /// </summary>
    public void CheckFreePass()
    {
        if(screensController.activeScreen == 1)
        {
            panCameraController.GoToRoomInstantly(7);
            ShowPreGameplayDialog(7);
        }
        Constants.appLaunchedFromFreePass = false;
            
    }

    /// <summary>
    /// Replaces the rear splash with the forward one; HideForwardSplash removes the forward one
    /// later.
    /// </summary>
    public void HideSplash()
    {
        Debug.Log("HideSplash");
        behindSplash.SetActive(false);
        forwardSplash.SetActive(true);
    }

    public void HideForwardSplash()
    {
        Debug.Log("HideForwardSplash");
        forwardSplash.SetActive(false);
    }

    

    /// <summary>
    /// Removes the listeners added in Start or SetListenersLater, so events raised after this
    /// object is disabled do not reach it.
    /// </summary>
    private void OnDisable()
	{
        if (CustomTimeController.instance != null)
        {
            CustomTimeController.instance.ConnectedToInternet.RemoveListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.RemoveListener(DisconnectedFromInternet);
        }
        PlayFabCustomController.instance.returnedCurrencyStateFromPlayfab.RemoveListener(ReturnedCurrencyStateFromPlayfab);
    }

    /// <summary>
    /// The first entry time is read as a DateTime.ToBinary number string, and a non-numeric value
    /// makes Convert.ToInt64 throw. When the key is absent the default is now, giving 0 days. Days
    /// are truncated, so 2.9 days counts as 2. The next-day event is logged once, guarded by the
    /// NextDayEnterLog key.
    /// </summary>
    void CheckRetention()
    {
        DateTime startTime = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString("FirstEntryTime", GetCurrentTime().ToBinary().ToString())));
        TimeSpan ts = GetCurrentTime().Subtract(startTime);

        daysFromFirstEntry = (int)ts.TotalDays;

        if (daysFromFirstEntry > 0)
        {
            if (!PlayerPrefs.HasKey("NextDayEnterLog"))
            {
                if (CustomEventsController.instance != null)
                {
                    CustomEventsController.instance.LogCustomEventWithAppsFlyer(CustomEventNames.next_day_login);
                }
                PlayerPrefs.SetString("NextDayEnterLog", "aaa");
            }

        }

        Debug.Log("daysFromFirstEntry: " + daysFromFirstEntry);
    }

    DateTime GetCurrentTime()
    {
        DateTime correctTime = CustomTimeController.instance.GetCurrentTime();
        return correctTime;
    }

    /// <summary>
    /// If the controller is still missing here, nothing schedules another retry.
    /// </summary>
    void SetListenersLater()
    {
        if (CustomTimeController.instance != null && !listenersSet)
        {
            listenersSet = true;

            CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);

            if (CustomTimeController.connected && CustomTimeController.timeSetFromInternet)
            {

            }

        }
    }

   

    /// <summary>
    /// The connection events only open or close the connection-lost dialog, index 20.
    /// </summary>
    void ConnectedToInternet()
    {
        CloseConnectionLostDialog();
    }

    void DisconnectedFromInternet()
    {
        ShowConnectionLostDialog();
    }

    /// <summary>
    /// roomsSettings needs at least eight entries. Rooms 0 to 4 lock only when the camera room
    /// animation has been shown and coins exceed five times the room's entry cost. For example,
    /// with an entry of 100, 600 coins locks the room and 500 does not. Room 7's free pass stays on
    /// until the freePassUsed key exists. The camera controller then refreshes its lock display.
    /// </summary>
    void CheckRoomsSettings()
    {

        bool roomAnimationShown = PlayerPrefs.HasKey("CameraRoomAnimationShown");

        Debug.Log("main flow coins: " + Constants.currentCoinsAmount);

        for (int i = 0; i < 5; i++)
        {
            Debug.Log(i + " room " + roomsSettings[i].GetCoinsEnter() * 5);
            if (roomsSettings[i].GetCoinsEnter()*5 < Constants.currentCoinsAmount && roomAnimationShown)
            {
                roomsSettings[i].isLocked = true;
            }
            else
            {
                roomsSettings[i].isLocked = false;
            }
        }


        if (!PlayerPrefs.HasKey("freePassUsed"))
        {
            roomsSettings[7].SetFreePass(true);
            freePassObject.SetActive(true);
        }
        else
        {
            roomsSettings[7].SetFreePass(false);
            freePassObject.SetActive(false);
        }
            
        panCameraController.CheckLockedRoomsOnly();
    }

    bool CheckLogIns()
    {
        if (PlayerPrefs.HasKey("UserVKID") || PlayerPrefs.HasKey("UserFBID") || PlayerPrefs.HasKey("LoggedInViaMail"))
        {
            return true;
        }
        return false;
    }

    

    public void ContinueDialogClosed()
    {
        Debug.Log("ContinueDialogClosed");
        CheckDialogsOnEnter();
    }

    /// <summary>
    /// Logged on with a saved customPlayerID: the first guest entry shows the benefits dialog in
    /// session 2 (once per run), otherwise the log-in dialog; later entries go to the entry
    /// dialogs. Logged on without that ID: the first logged-on entry opens the fake loader, and
    /// later ones go to the entry dialogs. Not logged on: the first-time case shows the log-in
    /// dialog, otherwise the flow waits for the currency callback. firstEntryWhenLogedIn is cleared
    /// last on every path.
    /// </summary>
    void CheckOnStart()
    {
        if (Constants.isLogedOnPlayFab)
        {
            if (PlayerPrefs.HasKey("customPlayerID"))
            {
                if (firstEntryToMainGuest)
                {
                    firstEntryToMainGuest = false;
                    Debug.Log("case 1");

                    if(Constants.sessionNumber == 2 && !didShowBenefits)
                    {
                        didShowBenefits = true;
                        ShowLogInBenefitsDialog();
                    }
                    else
                    {
                        ShowLogInDialog();
                    }

                   
                }
                else
                {
                    Debug.Log("case 2");
                    CheckRoomsSettings();
                    CheckDialogsOnEnter();
                }
            }
            else
            {
                Debug.Log("case 3");
                CheckRoomsSettings();
                if (firstEntryWhenLogedIn)
                {
                    ShowFakeLoaderScreen();
                }
                else
                {
                    CheckDialogsOnEnter();
                }
            }

            // Checked before the flag is cleared below, so a full data refresh is requested on
            // every logged-on entry except the first.
            if (!firstEntryWhenLogedIn)
            {
                PlayFabCustomController.instance.SetRefreshPlayerDataCompletly();
            }
            

        }
        else
        {
            Debug.Log("case 45");
            if (Constants.firstTimeDontLogIn)
            {
                Debug.Log("case 451");
                ShowLogInDialog();
                MainSceneFlowControll.firstEntryToMainGuest = false;

            }
            else
            {
                Debug.Log("case 452");
                isWaitingToLogIn = true;
                waitBackground.SetActive(false);
                playfabWaitingLoader.SetActive(false);
                Debug.Log("main flow:  nije logovan na playfab");
            }
        }

        firstEntryWhenLogedIn = false;
    }

    void VWaitAndCheckLogIn()
    {
        Debug.Log("VWaitAndCheckLogIn");
    }

    /// <summary>
    /// If currency has not arrived, the waiting loader is shown. When PlayFabCustomController has
    /// already set currency, the callback is called directly instead of waiting for the event.
    /// Otherwise the loader is hidden, and entry dialogs run unless the log-in dialog is still
    /// active.
    /// </summary>
    public void DidFinishLogIn()
    {
        Debug.Log("main flow: DidFinishLogIn");

        if (!didReturnCurrency)
        {

            Debug.Log("main flow: ceka currency");

            waitBackground.SetActive(true);
            playfabWaitingLoader.SetActive(true);

            if (PlayFabCustomController.didSetCurrency)
            {
                ReturnedCurrencyStateFromPlayfab();
            }
        
        }
        else
        {
            Debug.Log("Sta ovde?");

                waitBackground.SetActive(false);
                playfabWaitingLoader.SetActive(false);

            if (!LogInLoaderDialog.logInDialogActive)
            {
                CheckDialogsOnEnter();
            }

            
        }
        
    }

    IEnumerator WaitForPlayFabToFinish()
    {
        bool toMuchTimePassed = false;
        float startTime = Time.realtimeSinceStartup;

        playfabWaitingLoader.SetActive(true);

        while (!Constants.isLogedOnPlayFab)
        {
            yield return null;

            yield return null;

            if(Time.realtimeSinceStartup - startTime > 10f)
            {
                toMuchTimePassed = true;
                break;
            }

        }

        playfabWaitingLoader.SetActive(false);

        if (toMuchTimePassed)
        {
            Debug.Log("to much time passed and didnt log in");
            ShowLogInDialog();
            MainSceneFlowControll.firstEntryToMainGuest = false;
        }
        else
        {
            Debug.Log("No to much time passed check enter");
            CheckDialogsOnEnter();
        }
        
    }



    void OpenLastCasino()
    {
        ShowPreGameplayDialog(7);
    }

    /// <summary>
    /// Shows at most one priority item, in this order: a free-pass launch (room 7 opened 1 s later
    /// through Invoke), the day-3 welcome-back reward, the session-2 guest benefits dialog, the
    /// first rate prompt after at least three total wins and a win in the last game, and a
    /// play-again return. Otherwise it shows the main screen plus any pending last-week leaderboard
    /// result. The shop icon is refreshed on every path.
    /// </summary>
    void CheckDialogsOnEnter()
    {
        CheckRoomsSettings();

        Debug.Log("pokrenuto preko notifikacije 3");

        if (Constants.appLaunchedFromFreePass)
        {
            Debug.Log("pokrenuto preko notifikacije 2");
            ShowMainScreen();
            Invoke("OpenLastCasino", 1f);
        }
        else if (IsDay3Reward())
        {
            ShowMainScreen();
            Debug.Log("day3 reward");
            WelcomeBackDialog.rewardType = WelcomeBackDialog.WelcomeBackRewardType.After3Days;
            ShowWelcomeBackDialog();
        }
        else if(Constants.sessionNumber == 2 && PlayFabCustomController.instance.isGuest && !didShowBenefits)
        {
            didShowBenefits = true;
            ShowLogInBenefitsDialog();
        }
        else if (!PlayerPrefs.HasKey("firstRateDialogShown") && userSettings.GetPlayerTotalWins() >= 3 && WinLoseDialog.playedOneGame && WinLoseDialog.iWon)
        {
            ShowMainScreen();
            // The key is written before the dialog opens, so this branch is taken only once.
            PlayerPrefs.SetString("firstRateDialogShown", "aaa");
            ShowRateDialog();
        }
        else if (WinLoseDialog.playAgainClicked && !roomsSettings[PreGameplayDialog.roomToOpen].isLocked)
        {
            WinLoseDialog.playAgainClicked = false;
            ShowMainScreen();
            if (CanEnterSameRoomAgain())
            {
                panCameraController.GoToRoom(PreGameplayDialog.roomToOpen);
                ShowPreGameplayDialog(PreGameplayDialog.roomToOpen);
            }
            else if (Constants.specialOfferActive)
            {

            }
            else if(CheckIfYouCanEnableSpecialOffer())
            {

            }
        }
        else
        {
            ShowMainScreen();

            if (LeaderbordController.showLastWeekResult && !Constants.lastWeekLeaderboardShown)
            {
                Constants.lastWeekLeaderboardShown = true;
                ShowLeaderboardResultDialog();
            }
        }

        ShopSectionController.instance.RefreshIcon();
    }

    bool CanEnterSameRoomAgain()
    {
        return false;
    }

    /// <summary>
    /// Asks the special offer controller to re-evaluate, then returns the resulting flag.
    /// </summary>
    bool CheckIfYouCanEnableSpecialOffer()
    {
        SpecialOfferController.instance.CheckSpecialEventFromOutside();
        return Constants.specialOfferActive;
    }

    /// <summary>
    /// True from 3 to 6 whole days since first entry, until the Day3RewardAwarded key exists. For
    /// example, 5 days without the key gives true, and 7 gives false.
    /// </summary>
    bool IsDay3Reward()
    {
        if (daysFromFirstEntry >= 3 && daysFromFirstEntry < 7)
        {
            if (!PlayerPrefs.HasKey("Day3RewardAwarded"))
            {
                return true;
            }
        }

        return false;
    }

    bool IsDay7Reward()
    {
        if (daysFromFirstEntry >= 7)
        {
            if (!PlayerPrefs.HasKey("Day7RewardAwarded"))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Each Show method passes a fixed index to DialogsController.ShowDialog; the index, not the
    /// method name, selects the dialog.
    /// </summary>
    public void ShowVideoPromoDialog()
    {
        dialogsController.ShowDialog(43);
    }

    public void ShowWinMatchesDialog()
    {
        dialogsController.ShowDialog(42);
    }

    public void ShowLeaderboardResultDialog()
    {
        dialogsController.ShowDialog(41);
    }

    public void ShowRateNoDialog()
    {
        dialogsController.ShowDialog(40);
    }

    public void ShowRateYesDialog()
    {
        dialogsController.ShowDialog(39);
    }

    /// <summary>
    /// With isNewRate the rate flow goes to Communication as an event and no dialog opens here; if
    /// there is no Communication instance, nothing happens.
    /// </summary>
    public void ShowRateDialog()
    {
        if (Constants.isNewRate)
        {
            if (Communication.instance != null)
            {
                Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.NewRateGame);
            }
        }
        else
        {

            dialogsController.ShowDialog(38);
        }


    }

    public void ShowWelcomeBackDialog()
    {
        Debug.Log("prikazi welcome back dialog");
        dialogsController.ShowDialog(37);
    }

    public void ShowChooseProgressDialog()
    {
        Debug.Log("prikazi benefits dialog");
        ShowPreMainScreen();
        dialogsController.ShowDialog(36);
    }

    public void ShowLogInBenefitsDialog()
    {
        Debug.Log("prikazi benefits dialog");
        ShowPreMainScreen();
        dialogsController.ShowDialog(31);
    }

    public void ShowLockedRoomDialog()
    {
        Debug.Log("prikazi zak. soba dialog");
        if(SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay (SoundType.CASINO_CLOSED, 0f);
        }
        dialogsController.ShowDialog(35);
    }

    public void ShowPreFreePassDialog()
    {
        dialogsController.ShowDialog(34);
    }

    public void ShowFakeLoaderScreen()
    {
        dialogsController.ShowDialog(33);
    }

    /// <summary>
    /// Re-enters CheckOnStart. Because firstEntryWhenLogedIn is already false, the logged-on path
    /// now reaches CheckDialogsOnEnter instead of reopening the loader.
    /// </summary>
    public void FakeLoaderClosed()
    {
        CheckOnStart();
    }

    public void ShowLogInOptionsDialog()
    {
        ShowPreMainScreen();
        dialogsController.ShowDialog(27);
    }

    public void ShowSignInFormDialog()
    {
        ShowPreMainScreen();
        dialogsController.ShowDialog(28);
    }

    public void ShowSignUpFormDialog()
    {
        ShowPreMainScreen();
        dialogsController.ShowDialog(29);
    }

    public void ShowRecoverFormDialog()
    {
        ShowPreMainScreen();
        dialogsController.ShowDialog(30);
    }

    /// <summary>
    /// Closes every screen first, so dialog 32 appears with no screen behind it.
    /// </summary>
    public void ShowLogInDialog()
    {
        Debug.Log("nije logovan...prikazi log in dijalog");

        screensController.CloseAllScreens();

        dialogsController.ShowDialog(32);

    }

    public void ShowKnowTheRulesDialog()
    {
        Debug.Log("prikazi tutorial");
        dialogsController.ShowDialog(2);
    }

    public void ShowShortRulesDialog()
    {
        Debug.Log("prikazi tutorial");
        dialogsController.ShowDialog(3);
    }

    public void ShowDailyBonusRetentionDialog()
    {
        Debug.Log("prikazi dailyBonus");
        ShowMainScreen();
        dialogsController.ShowDialog(4);
    }

    public void ShowFourHoursBonusDialog()
    {
        Debug.Log("prikazi bonus 4 sata");
        dialogsController.ShowDialog(5);
    }

    public void ShowPiggyBankDialog()
    {
        Debug.Log("prikazi kasicu prasicu");
        dialogsController.ShowDialog(6);
    }

    public void ShowGamesPlayedDialog()
    {
        Debug.Log("prikazi bonus na odigrane partije");
        dialogsController.ShowDialog(7);
    }

    public void ShowDailyQuestDialog()
    {
        Debug.Log("prikazi dnevni zadatak");
        dialogsController.ShowDialog(8);
    }

    public void ShowShopDialog(bool showCoins)
    {
        Debug.Log("prikazi shop");
        shopDialog.EnableSection(showCoins);

        dialogsController.ShowDialog(9);
    }

    /// <summary>
    /// Opening any room, even a locked one, writes firstHandCasino and hides the hint, so
    /// ShowMainScreen stops showing it. A locked room gets the locked dialog and its sound.
    /// Otherwise the index is stored in PreGameplayDialog.roomToOpen, which the play-again branch
    /// of CheckDialogsOnEnter also reads.
    /// </summary>
    public void ShowPreGameplayDialog(int room)
    {
        PlayerPrefs.SetString("firstHandCasino", "aaa");
        firstHandCasino.SetActive(false);

        if (roomsSettings[room].isLocked)
        {
            Debug.Log("zakljucana soba");
            ShowLockedRoomDialog();
        }
        else
        {
            Debug.Log("prikazi sobu");
            PreGameplayDialog.roomToOpen = room;
            dialogsController.ShowDialog(10);
        }

    }

    /// <summary>
    /// Opens no dialog: it stores 3 in BetweenScenesController.sceneToLoad, notifies the mixer
    /// controller when one exists, and loads scene 1.
    /// </summary>
    public void ShowMatchMakingDialog()
    {
        Debug.Log("idi u drugu scenu");
        BetweenScenesController.sceneToLoad = 3;
        if(MixerController.instance != null)
        {
            MixerController.instance.DialogClosed();
        }
        SceneManager.LoadScene(1);
    }

    public void ShowMissingCoinsDialog()
    {
        Debug.Log("prikazi coins dialog");
        dialogsController.ShowDialog(12);
    }

    public void ShowMissingDiamondsDialog()
    {
        

        Debug.Log("prikazi diamonds dialog");
        dialogsController.ShowDialog(13);
    }

    public void ShowProfilePageDialog()
    {
        Debug.Log("prikazi profile dialog");
        dialogsController.ShowDialog(14);
    }

    public void ShowMiniGameDialog()
    {
        Debug.Log("prikazi minigame dialog");
        dialogsController.ShowDialog(15);
    }

    public void ShowSettingsDialog()
    {
        Debug.Log("prikazi settings dialog");
        dialogsController.ShowDialog(16);
    }

    /// <summary>
    /// The leaderboard is a plain object over screen 0, not a DialogsController dialog.
    /// leaderboardShown makes the next ShowMainScreen skip the splash swap.
    /// </summary>
    public void ShowLeaderboardDialog()
    {
        ShowPreMainScreen();
        leaderboardShown = true;
        Debug.Log("prikazi leaderboard dialog");
        leaderboardObject.SetActive(true);
    }

    public void CloseLeaderboardDialog()
    {
        leaderboardObject.SetActive(false);
        ShowMainScreen();
    }

    public void WatchSpinClicked()
    {
        ShowPreSpinDialog();
    }

    public void LogCustomEvent(CustomEventNames eventName)
    {
        if(CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }

    public void ShowPreSpinDialog()
    {
        LogCustomEvent(CustomEventNames.lucky_spin_rw_dialog);
        Debug.Log("prikazi pre spin dialog");
        dialogsController.ShowDialog(18);
    }

    void StartVideoForSpin()
    {
        if(Communication.instance != null)
        {
            Communication.instance.ShowVideoAds("spin_main");
        }
    }

    /// <summary>
    /// Credits the spin, then opens screen 2, which sets whellSpinShown for the next
    /// ShowMainScreen.
    /// </summary>
    public void VideoWatchedForSpin()
    {
        LuckySpinVideoController.instance.VideoWatchedForSpin();
        ShowSpinTheWheelScreen();
    }

    public void ShowSpecialOfferDialog()
    {
        Debug.Log("prikazi special offer dialog");
        dialogsController.ShowDialog(19);
    }

    public void ShowConnectionLostDialog()
    {
        Debug.Log("prikazi connection lost dialog");
        dialogsController.ShowDialog(20);
    }

    /// <summary>
    /// Closes index 20, the one ShowConnectionLostDialog opens, after playing the DIALOG_OPEN
    /// sound.
    /// </summary>
    public void CloseConnectionLostDialog()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.DIALOG_OPEN, 0f);
        }
        Debug.Log("sakrij connection lost dialog");
        dialogsController.CloseDialog(20);
    }

    public void ShowLevelUpDialog()
    {
        Debug.Log("prikazi level up dialog");
        dialogsController.ShowDialog(21);
    }

    public void ShowAchievementsDialog()
    {
        Debug.Log("prikazi ach dialog");
        dialogsController.ShowDialog(22);
    }

    public void ShowLanguagesDialog()
    {
        Debug.Log("prikazi lang dialog");
        dialogsController.ShowDialog(23);
    }

    public void ShowLegalSupportDialog()
    {
        Debug.Log("prikazi legal dialog");
        dialogsController.ShowDialog(24);
    }

    public void ShowQuitDialog()
    {
        Debug.Log("prikazi quit dialog");
        dialogsController.ShowDialog(26);
    }


    private void ShowPreMainScreen()
    {
        screensController.ShowScreen(0);
    }

    /// <summary>
    /// slot indexes diamondsInApps; the collect sound plays 0.1 s after the diamonds are added.
    /// </summary>
    public void DiamondsBought(int slot)
    {
        int diamonds = diamondsInApps[slot].GetAmount();
        CurrencyController.instance.IncreaseNumberOfDiamonds(diamonds);
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.COLLECT_COINS, 0.1f);
        }
    }

    /// <summary>
    /// Checks saved purchases first. The splash swap happens only on a fresh arrival; after the
    /// wheel or leaderboard, or when screen 1 is already active, only the rear splash is hidden.
    /// Both return flags are then cleared. The first-hand hint appears only while firstHandCasino
    /// is unsaved and no games have been played.
    /// </summary>
    public void ShowMainScreen()
    {
        if(Communication.instance != null)
        {
            Communication.instance.CheckSavedPurchases();
        }

        if (!whellSpinShown && !leaderboardShown && screensController.activeScreen != 1)
        {
            HideSplash();
        }
        else
        {
            behindSplash.SetActive(false);
        }

        leaderboardShown = false;
        whellSpinShown = false;


        Debug.Log("prikazuje main ekran");
        int totalGames = userSettings.GetTotalPlayedGames();
        if (!PlayerPrefs.HasKey("firstHandCasino") && totalGames == 0)
        {
            firstHandCasino.SetActive(true);
        }
        screensController.ShowScreen(1);
    }

    public void ShowSpinTheWheelScreen()
    {
        whellSpinShown = true;
        Debug.Log("prikazuje spin the wheel");
        screensController.ShowScreen(2);
    }

    void StartTutorialScene()
    {

    }

    void StartMultiplayerScene()
    {

    }

    void StartSingleplayerScene()
    {

    }
}

/*
 * Logs the player into PlayFab and keeps progress, currency, avatar, country and leaderboards in
 * step between the device and the cloud, as a scene singleton reached through instance. On the
 * first internet connection it checks the title version and then picks a login path from keys
 * saved in PlayerPrefs: VK, Facebook, Android device ID, or email. Each success handler stores
 * playerID; returning accounts pull user data, inventory and profile, while a guest switching to a
 * VK, Facebook or email account has the cloud progress loaded into settingsFromFacebook and is
 * offered a choose-progress dialog. Results leave through UnityEvents, static Constants and
 * CurrencyController fields, and SendMessage to a LeaderbordController object. isGuest, playerID
 * and compareTasksCompleted are the shared state that links the asynchronous callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine.Events;
using System;
using Facebook.Unity;
using com.calroRix.VkUnityPlugin.MiniJSON;
using com.calroRix.VkUnityPlugin;

public class PlayFabCustomController : MonoBehaviour
{
    public string playerID = string.Empty;
    /// <summary>
    /// Assigned in Awake, so the most recently awakened component wins; every other controller
    /// reaches this class through it.
    /// </summary>
    public static PlayFabCustomController instance = null;
    public UnityEvent imageDownloadedEvent;
    public UnityEvent logInProcessFinishedEvent;
    public UnityEvent logInProcessErrorEvent;
    public UnityEvent returnedCurrencyStateFromPlayfab;
    public FakePeopleSO fakePeople;
    /// <summary>
    /// Set by DidLogIn and never cleared here; mirrored into Constants.isLogedOnPlayFab.
    /// </summary>
    public bool isLogOnPlayfab = false;
    /// <summary>
    /// True only after a device-ID login; the VK, Facebook and email handlers read it to decide
    /// between the compare-progress flow and a plain cloud load, then set it back to false.
    /// </summary>
    public bool isGuest = false;
    /// <summary>
    /// Guards ConnectedToInternet so the version check and auto-login run once per component
    /// lifetime, not on every reconnect.
    /// </summary>
    bool firstTimeConnected;
    public CountryCodesSO countryCodesSo;
    public UserSettingsSO userSettings;
    public Sprite flagSprite;
    /// <summary>
    /// Advanced once per test login in OnLoginSuccessTest.
    /// </summary>
    private int counter = 1000;
    /// <summary>
    /// Index into fakePeople for the next test account name, starting at the sixth entry and
    /// advancing once per test login.
    /// </summary>
    private int counterForPeople = 5;
    /// <summary>
    /// Server time of the device-ID login, shown in the compare dialog against lastLoginTimeCloud.
    /// </summary>
    private DateTime lastLoginTimeGuest;
    private DateTime lastLoginTimeCloud;
    /// <summary>
    /// Becomes true once a currency state has been published through
    /// returnedCurrencyStateFromPlayfab; static so it can be read without the instance.
    /// </summary>
    public static bool didSetCurrency;

    public VersionsSO currentVersionSettings;
    public VersionsSO[] allVersions;
    public Sprite userImage;
    string userNameFromVK = string.Empty;
    string userSurnameFromVK = string.Empty;
    string vkPhotoURL = string.Empty;
    public string nickname = string.Empty;
    /// <summary>
    /// Local PlayerPrefs key that receives the cloud value stored under "lastRewardedLeaderboard";
    /// the two key names differ.
    /// </summary>
    private string prefsKeyLastLeaderboard = "lastAwardedLeaderboard";
    public int currentLeaderbordVersion;
    public LeaderboardPeopleSO peopleAroundPlayer;
    public LeaderboardPeopleSO first100Players;
    bool playerPositionSet = false;
    /// <summary>
    /// Scratch settings that hold the cloud account's progress during a compare, for the VK and
    /// email paths as well as Facebook.
    /// </summary>
    public UserSettingsSO settingsFromFacebook;
    /// <summary>
    /// Balance assumed for a freshly created account; CopyLocalDataToNewAccount shifts the cloud
    /// balance by the difference between this and the local amount.
    /// </summary>
    private int initialCoins = 1000;
    private int initialDiamonds = 5;
    private int coinsFromFacebook;
    private int diamondsFromFacebook;
    /// <summary>
    /// Counts the two compare fetches that have answered; the dialog opens when it reaches 2.
    /// </summary>
    private int compareTasksCompleted = 0;
    /// <summary>
    /// Piggy bank values read from the cloud during a compare, applied only if the player picks the
    /// cloud progress.
    /// </summary>
    private int tempPiggyCoins;
    private int tempPiggyDiamonds;
    private List<FriendInfo> playerFriends = new List<FriendInfo>();

    /// <summary>
    /// Null-checks the analytics controller so events are dropped rather than throwing when it is
    /// absent from the scene.
    /// </summary>
    public void LogCustomEvent(CustomEventNames eventName)
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }

    void Awake()
    {
        // Runs before any Start, so the PlayFab settings are in place before ConnectedToInternet
        // sends the first request.
        instance = this;
        PlayFabSettings.TitleId = "YOUR_PLAYFAB_TITLE_ID";
        PlayFabSettings.DeveloperSecretKey = "YOUR_PLAYFAB_DEVELOPER_SECRET_KEY";
    }

    void Start ()
    {
        // CustomTimeController.instance must exist by Start; both listeners stay attached for the
        // life of this component.
        CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
        CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);
    }

    private void ConnectedToInternet ()
    {
        // Only the first connection after launch triggers the version check and login; later
        // reconnects do nothing here.
        if (!firstTimeConnected)
        {
            firstTimeConnected = true;
            // Sent without waiting for the login below; version verification and login run as
            // independent requests.
            ServerGetTitleData();

            // Saved login methods are tried in a fixed priority: VK, Facebook, device ID, email
            // with login ID, email with password, else no login.
            if (PlayerPrefs.HasKey("UserVKID"))
            {
                Debug.Log("ima zapamcen vk");
                // Removing the device-ID marker keeps a later launch from falling back to the
                // guest account once a VK login is remembered.
                PlayerPrefs.DeleteKey("customPlayerID");
                CallVKLogin();
            }
            else if (PlayerPrefs.HasKey("UserFBID"))
            {
                Debug.Log("ima zapamcen fb");
                PlayerPrefs.DeleteKey("customPlayerID");
                CallFBLogin();
            }
            else if (PlayerPrefs.HasKey("customPlayerID"))
            {
                Debug.Log("ima zapamcen custom");
                instance.LogInWithAndroidID();
            }
            else if (PlayerPrefs.HasKey("LoggedInViaMail") && PlayerPrefs.HasKey("userLoginID"))
            {
                EmailPlayFabController.instance.LoginWithLoginID(PlayerPrefs.GetString("userEmail"), PlayerPrefs.GetString("userLoginID"));
            }
            else if (PlayerPrefs.HasKey("LoggedInViaMail"))
            {
                string email = PlayerPrefs.GetString("userEmail");
                string password = PlayerPrefs.GetString("userPassword");
                EmailPlayFabController.instance.LoginWithEmail(email, password);
            }
            else
            {
                Debug.Log("u glavnu scenu ce da upali log in dijalog");
                // Nothing remembered, so the main scene is told to show the login dialog instead
                // of logging in.
                Constants.firstTimeDontLogIn = true;
            }
        }
    }

    private void DisconnectedFromInternet()
    {

    }

    /// <summary>
    /// Requests only display name and avatar URL, writes both into userSettings, then starts
    /// DownloadAvatar by name so a sprite is built for the URL.
    /// </summary>
    private void GetPlayerProfileAvatarURL(string playFabId)
    {
        GetPlayerProfileRequest request = new GetPlayerProfileRequest
        {
            PlayFabId = playFabId,
            ProfileConstraints = new PlayerProfileViewConstraints { ShowAvatarUrl = true, ShowDisplayName = true }
        };
        PlayFabClientAPI.GetPlayerProfile(request,
        result =>
        {
            userSettings.SetPlayerName(result.PlayerProfile.DisplayName);
            userSettings.SetPlayerAvatarURL(result.PlayerProfile.AvatarUrl);
            StartCoroutine("DownloadAvatar", result.PlayerProfile.AvatarUrl);

        },
        error => { Debug.LogError(error.GenerateErrorReport()); }
        );
    }


    /// <summary>
    /// Requests only the locations part of the profile and hands the list to ReturnedLocation;
    /// errors are only logged.
    /// </summary>
    private void GetPlayerProfileLocation(string playFabId)
    {
        GetPlayerProfileRequest request = new GetPlayerProfileRequest
        {
            PlayFabId = playFabId,
            ProfileConstraints = new PlayerProfileViewConstraints { ShowLocations = true }
        };
        PlayFabClientAPI.GetPlayerProfile(request,
        result =>
        {
            ReturnedLocation(result.PlayerProfile.Locations);
        },
        error => { Debug.LogError(error.GenerateErrorReport()); }
        );
    }

    /// <summary>
    /// Reads the first location, so the list must be non-null and non-empty. The enum country code
    /// becomes its name via ToString, and countryCodesSo maps it to a country name; the "Unknown"
    /// result leaves flag and location unchanged.
    /// </summary>
    public void ReturnedLocation(List<LocationModel> listaLokacija)
    {
        string countryCode = listaLokacija[0].CountryCode.ToString();
        Debug.Log("PlayFab Country Code: " + countryCode);
        string convertedCountryCode = countryCodesSo.GetCountryFromCode(countryCode);
        Debug.Log("PlayFab Country: " + convertedCountryCode);
        if (convertedCountryCode != "Unknown")
        {
            SetUserFlagAndCountry(countryCode, convertedCountryCode);
        }
        else
        {
            Debug.Log("unknown country");
        }
    }

    private void SetUserFlagAndCountry (string countryCode, string country)
    {
        // A missing flag sprite makes Resources.Load return null rather than throw; exceptions
        // from the settings calls are swallowed so a bad code never interrupts login.
        try
        {
            flagSprite = Resources.Load<Sprite>("FlagsBig/" + countryCode);
            userSettings.flag = flagSprite;
            userSettings.SetPlayerLocation(country, countryCode);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Clears every remembered VK, Facebook and email key and logs in by device ID, so the next
    /// launch also comes back as the device guest account.
    /// </summary>
    public void LogOutOfSomeAccount ()
    {
        PlayerPrefs.DeleteKey("UserVKID");
        PlayerPrefs.DeleteKey("UserFBID");
        PlayerPrefs.DeleteKey("LoggedInViaMail");
        PlayerPrefs.DeleteKey("userLoginID");
        LogInWithAndroidID();
    }

    public void LogInWithCustomPlatform()
    {
        // The custom ID is a fixed string, so every caller of this method shares one PlayFab
        // account.
        var request = new LoginWithCustomIDRequest
        {
            CustomId = "testUnityID",
            TitleId = PlayFabSettings.TitleId,
            CreateAccount = true
        };
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginFailure);
    }

    public void LogInWithIphoneID ()
    {
    }

    /// <summary>
    /// Reads the Android secure settings ID through JNI, so this works only in an Android player.
    /// The ID keys the account, so one device keeps one guest account across reinstalls as long as
    /// that ID stays the same.
    /// </summary>
    public void LogInWithAndroidID ()
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
        string androidId = secure.CallStatic<string>("getString", contentResolver, "android_id");

        var request = new LoginWithAndroidDeviceIDRequest
        {
            TitleId = PlayFabSettings.TitleId,
            AndroidDevice = SystemInfo.deviceModel,
            AndroidDeviceId = androidId,
            OS = SystemInfo.operatingSystem,
            CreateAccount = true,
            InfoRequestParameters = new GetPlayerCombinedInfoRequestParams() { GetTitleData = true }
        };
        PlayFabClientAPI.LoginWithAndroidDeviceID(request, OnLoginSuccess, OnLoginFailure);
    }

    /// <summary>
    /// Shared success handler for the device-ID and fixed custom-ID logins; marks the session as a
    /// guest session, which later decides whether a VK, Facebook or email login compares progress.
    /// </summary>
    void OnLoginSuccess(LoginResult result)
    {
        isGuest = true;
        // Fetches server time asynchronously; lastLoginTimeGuest is filled in later and stays
        // DateTime.MinValue on error.
        SetGuestLoginTime();
        // Only HasKey is checked on this key at startup, so the stored value does not matter.
        PlayerPrefs.SetString("customPlayerID", "aaa");
        playerID = result.PlayFabId;
        Debug.Log("OnLoginSuccess android i ios");
        // Random.Range with ints excludes the upper bound, so names run from User1000000 to
        // User999999999 and avatars from localAvatar0 to localAvatar3.
        if (result.NewlyCreated)
        {
            Debug.Log("New User Created napravi mu avatar");
            SetDisplayName("User" + UnityEngine.Random.Range(1000000, 1000000000).ToString());
            SetPlayFabAvatar("localAvatar" + UnityEngine.Random.Range(0, 4).ToString());
        }
        else
        {
            // A returning account reloads piggy bank, profile and all progress keys from the
            // cloud, overwriting local values as each answer arrives.
            PlayerPrefs.SetString("CameraRoomAnimationShown", "aaa");
            GetPlayerDataForPiggybank();
            Debug.Log("Old User Loged In " + result.LastLoginTime.ToString());
            GetPlayerProfileAvatarURL(playerID);
            GetPlayerDataCompletly();
        }
        // Runs for new and returning accounts alike; DidLogIn fires right away, before any of
        // these requests has answered.
        GetPlayerProfileLocation(playerID);
        GetUserInventory();
        // Submits 0 to the weekly statistic; how that combines with an existing score depends on
        // the aggregation configured for the statistic on the server.
        UpdatePlayerStatistics("Durak Weekly Leaderboard", 1, 0);
        DidLogIn();
    }

    /// <summary>
    /// Adds a 500-coin bonus locally and publishes the currency state one second later through
    /// LateCreated.
    /// </summary>
    public void UserIsNewlyCreated()
    {
        Invoke("LateCreated", 1);
        if (CurrencyController.instance != null)
        {
            CurrencyController.instance.IncreaseNumberOfCoins(500);
        }
    }

    private void LateCreated ()
    {
        // Delayed through Invoke so listeners hear about currency after the bonus and the same
        // frame's other setup have run.
        returnedCurrencyStateFromPlayfab.Invoke();
        didSetCurrency = true;
    }

    /// <summary>
    /// Prefixes VK user IDs so they cannot collide with other custom IDs, for example VK id 12345
    /// becomes custom ID "vkId12345".
    /// </summary>
    public void LogInWithVKID (string id) // moras da saljes text sa vk loginom
    {
        LogInWithCustomID("vkId" + id);
    }

    public void LogInWithCustomID(string id) // moras da saljes text sa vk loginom
    {
        var request = new LoginWithCustomIDRequest
        {
            CustomId = id,
            CreateAccount = true
        };
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccessVK, OnLoginFailure);
    }

    /// <summary>
    /// Expects userNameFromVK, userSurnameFromVK and vkPhotoURL to have been filled by the VK
    /// user-info callback before the login request was sent.
    /// </summary>
    void OnLoginSuccessVK(LoginResult result)
    {
        playerID = result.PlayFabId;
        Debug.Log("OnLoginSuccessVK " + playerID);
        if (result.NewlyCreated)
        {
            // A new VK-backed account first reports login, then receives the VK name, avatar and
            // the current local progress and currency, then the 500-coin bonus.
            DidLogIn();
            NewUserOnVK();
            UserIsNewlyCreated(); /// daj mu 500 novca 
            LogCustomEvent(CustomEventNames.First_Time_LogIn_With_VK);
        }
        else
        {
            PlayerPrefs.SetString("CameraRoomAnimationShown", "aaa");
            Debug.Log("Old User Loged In " + result.LastLoginTime.ToString());

            // A guest moving onto an existing VK account keeps the VK name, then compares local
            // and cloud progress instead of overwriting either.
            if (isGuest)
            {
                SetFullNameFromVK(userNameFromVK, userSurnameFromVK);
                /// uporedi lokalne i skinute torphije za return
                if (result.LastLoginTime != null)
                {
                    lastLoginTimeCloud = (DateTime)result.LastLoginTime;
                }
                else
                {
                    lastLoginTimeCloud = DateTime.MinValue;
                }
                ComparePreviousData();
            }
            else
            {
                // Already on a non-guest account, so the cloud copy is taken as is and login is
                // reported immediately.
                GetPlayerProfileAvatarURL(playerID);
                GetPlayerDataCompletly();
                GetUserInventory();
                DidLogIn();
            }

        }
        // Cleared only after the branch above has read it.
        isGuest = false;
        UpdatePlayerStatistics("Durak Weekly Leaderboard", 1, 0);
        GetPlayerProfileLocation(playerID);
    }

    /// <summary>
    /// Pushes the VK name and avatar, then the local progress and currency, into a freshly created
    /// account.
    /// </summary>
    private void NewUserOnVK()
    {
        Debug.Log("New User Created");
        SetFullNameFromVK(userNameFromVK, userSurnameFromVK);
        CopyLocalDataToNewAccount();
    }

    /// <summary>
    /// Sets both login flags, notifies a LeaderbordController object by SendMessage when one exists
    /// in the scene, then raises logInProcessFinishedEvent.
    /// </summary>
    private void DidLogIn() /// go poziva i Communication kada zavrsi za verziju i kada postavi login metodu vrati na main menu
    {
        Debug.Log("DidLogIn");
        isLogOnPlayfab = true;
        Constants.isLogedOnPlayFab = true;
        if (GameObject.Find("LeaderbordController") != null)
        {
            GameObject.Find("LeaderbordController").SendMessage("LoggedInOnPlayfab");
        }
        logInProcessFinishedEvent.Invoke();
        Debug.Log("DidLogIn invoke");
    }


    /// <summary>
    /// Raises logInProcessErrorEvent first so the UI can react before the error report is logged.
    /// </summary>
    void OnLoginFailure(PlayFabError error)
    {
        logInProcessErrorEvent.Invoke();
        Debug.LogWarning("Something went wrong with your first API call.  :(");
        Debug.LogError("Here's some debug information:");
        Debug.LogError(error.GenerateErrorReport());
    }

    /// <summary>
    /// Writes one key of player data; failures are logged and not retried.
    /// </summary>
    void SetUserData (string dataID, string data)
    {
        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string> {
                    {dataID, data},
                }
        };
        PlayFabClientAPI.UpdateUserData(request,
        result =>
        {
            Debug.Log("Successfully updated user data");
        },
        error =>
        {
            Debug.Log("Got error setting user data");
            Debug.Log(error.ErrorDetails);
        });
    }


    /// <summary>
    /// Keys set to null asks for every data key of the given player; the result is only logged.
    /// </summary>
    void GetUserData (string PlayFabId)
    {

        var request = new GetUserDataRequest()
        {
            PlayFabId = PlayFabId,
            Keys = null
        };
        PlayFabClientAPI.GetUserData(request, result =>
        {
            Debug.Log("Got user data:");
            if (result.Data == null || result.Data.Count == 0)
            {
                Debug.Log("No user data available");
            }
            else
            {
                foreach (var item in result.Data)
                {
                    Debug.Log("    " + item.Key + " == " + item.Value.Value);
                }
            }
        }, error =>
        {
            Debug.Log("Got error retrieving user data:");
            Debug.Log(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Version check through the server API using the settings from Awake. A missing version key or
    /// a failed request still calls VersionVerified, so an unreachable check never blocks login.
    /// </summary>
    public void ServerGetTitleData ()
    {
        var request = new PlayFab.ServerModels.GetTitleDataRequest();
        PlayFabServerAPI.GetTitleData(request, result =>
        {
            Debug.Log("sv Got the following titleData:");
            foreach (var eachData in result.Data)
            {
                Debug.Log(eachData.Key + ": " + eachData.Value);
            }

            if (result.Data == null || !result.Data.ContainsKey(currentVersionSettings.versionKey))
            {
                Debug.Log("No versionKey");
                if (Communication.instance != null) /// ovde da se pozove login method u communication
                {
                    Communication.instance.VersionVerified();
                }
            }
            else
            {
                Debug.Log("versionKey: " + result.Data[currentVersionSettings.versionKey]);
                // int.Parse throws inside the callback if the stored version is not an integer,
                // and then neither VersionVerified nor VersionNotVerified is called.
                int verzijaNaPlayFabu = int.Parse(result.Data[currentVersionSettings.versionKey]);
                CheckVersion(verzijaNaPlayFabu);
            }
        }, error =>
        {
            Debug.Log("Got error getting titleData:");
            Debug.Log(error.ErrorMessage);
            if (Communication.instance != null) /// ovde da se pozove login method u communication
            {
                Communication.instance.VersionVerified();
            }
        });
    }

    /// <summary>
    /// Same version check through the client API, which needs a logged-in session; unlike the
    /// server variant it reports nothing when the key is missing or the call fails.
    /// </summary>
    public void ClientGetTitleData()
    {
        GetTitleDataRequest request = new GetTitleDataRequest();
        PlayFabClientAPI.GetTitleData(request, result =>
        {
            Debug.Log("Got the following titleData:");
            foreach (var eachData in result.Data)
            {
                Debug.Log(eachData.Key + ": " + eachData.Value);
            }

            if (result.Data == null || !result.Data.ContainsKey(currentVersionSettings.versionKey))
            {
                Debug.Log("No versionKey");
            }
            else
            {
                Debug.Log("versionKey: " + result.Data[currentVersionSettings.versionKey]);
                int verzijaNaPlayFabu = int.Parse(result.Data[currentVersionSettings.versionKey]);
                CheckVersion(verzijaNaPlayFabu);
            }
        }, error =>
        {
            Debug.Log("Got error getting titleData:");
            Debug.Log(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Editor callback on every inspector change; it forces the second entry of allVersions, so
    /// that array needs at least two elements.
    /// </summary>
    private void OnValidate()
    {
        currentVersionSettings = allVersions[1];
    }

    /// <summary>
    /// Equal or newer local builds pass: local 12 against server 12 is verified, local 12 against
    /// server 13 is not.
    /// </summary>
    void CheckVersion(int versionOnPlayfab)
    {
        if (currentVersionSettings.currentVersion >= versionOnPlayfab)
        {
            Debug.Log("verzija je u redu");
            if (Communication.instance != null) /// ovde da se pozove login method u communication
            {
                Communication.instance.VersionVerified();
            }
        }
        else
        {
            Debug.Log("verzija je stara");
            if (Communication.instance != null) /// ovde da se pozove login method u communication
            {
                Communication.instance.VersionNotVerified();
            }
        }
    }

    public string GetCurrentVersionName ()
    {
        return (currentVersionSettings.currentVersionName);
    }

    /// <summary>
    /// An empty name is replaced by a random "User" number. The local name is updated before the
    /// request, so the UI shows it even if the server later rejects it.
    /// </summary>
    public void SetDisplayName(string displayName)
    {
        if (displayName == string.Empty)
        {
            Debug.Log("wtf?");
            displayName = "User" + UnityEngine.Random.Range(1000000, 1000000000).ToString();
        }
        userSettings.SetPlayerName(displayName);
        var request = new UpdateUserTitleDisplayNameRequest()
        {
            DisplayName = displayName
        };
        PlayFabClientAPI.UpdateUserTitleDisplayName(request, result =>
        {
            Debug.Log("DisplayNameUpdated");
            // Stops a pending retry started by an earlier failed attempt.
            StopCoroutine("WaitAndSetDisplayNameAgainCor");
        }, error =>
        {
            Debug.Log("Got error getting titleData:");
            Debug.Log(error.ErrorMessage);
            // A rejected name (taken, too short) stays rejected; only a call that did not get through is sent again.
            if (error.HttpCode != 400)
            {
                WaitAndSetDisplayNameAgain(displayName);
            }
        });
    }

    /// <summary>
    /// Retries once a second by coroutine name, so the loop continues until a call succeeds or
    /// comes back with HTTP 400.
    /// </summary>
    private void WaitAndSetDisplayNameAgain (string newName)
    {
        StartCoroutine("WaitAndSetDisplayNameAgainCor", newName);
    }

    private IEnumerator WaitAndSetDisplayNameAgainCor (string newName)
    {
        yield return new WaitForSeconds(1);
        SetDisplayName(newName);
    }

    /// <summary>
    /// An empty URL becomes a random local avatar. The URL is stored locally, sent to PlayFab and
    /// downloaded at once, without waiting for the server answer.
    /// </summary>
    public void SetPlayFabAvatar(string photoURL)
    {
        if (photoURL == string.Empty)
        {
            photoURL = "localAvatar" + UnityEngine.Random.Range(0, 4).ToString();
        }
        userSettings.SetPlayerAvatarURL(photoURL);
        var request = new UpdateAvatarUrlRequest
        {
            ImageUrl = photoURL
        };

        PlayFabClientAPI.UpdateAvatarUrl(request,
        result =>
        {
            Debug.Log("Successfully updated user data");
        },
        error =>
        {
            Debug.Log("Got error setting user data");
            Debug.Log(error.ErrorDetails);
            // Any error, whatever its status, schedules another attempt in one second, and each
            // attempt starts another download.
            WaitAndSetAvatarAgain(photoURL);
        });
        StartCoroutine("DownloadAvatar", photoURL);
    }

    private void WaitAndSetAvatarAgain(string newPhotoURL)
    {
        StartCoroutine("WaitAndSetAvatarAgainCor", newPhotoURL);
    }

    private IEnumerator WaitAndSetAvatarAgainCor (string newPhotoURL)
    {
        yield return new WaitForSeconds(1);
        SetPlayFabAvatar( newPhotoURL);
    }

    /// <summary>
    /// URLs containing "localAvatar" load a bundled sprite of that name, for example "localAvatar2"
    /// loads "LocalAvatars/localAvatar2"; anything else is downloaded, with localAvatar0 as the
    /// fallback on a download error.
    /// </summary>
    IEnumerator DownloadAvatar (string url)
    {
        if (url.Contains("localAvatar"))
        {
            userImage = Resources.Load<Sprite>("LocalAvatars/" + url);
        }
        else
        {
            using (WWW www = new WWW(url))
            {
                yield return www;
                if (www.error != null)
                {
                    Debug.Log("Greska Pri Skidanju Slike");
                    userImage = Resources.Load<Sprite>("LocalAvatars/localAvatar0");
                }
                else
                {
                    Debug.Log("skinuo sliku protivnika");
                    Texture2D texture = www.texture;
                    userImage = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            }
        }

        // Waits one frame before raising imageDownloadedEvent, in both the local and downloaded
        // cases.
        yield return null;
        imageDownloadedEvent.Invoke();
    }

    /// <summary>
    /// Builds a full-size sprite with its pivot in the centre from a texture that is already
    /// downloaded; used by the VK image download.
    /// </summary>
    public void setUpImage(Texture2D photo)
    {
        userImage = Sprite.Create(photo, new Rect(0, 0, photo.width, photo.height), new Vector2(0.5f, 0.5f));
        imageDownloadedEvent.Invoke();
    }

    /// <summary>
    /// Reads virtual currency balances into Constants. Only the coins entry raises
    /// returnedCurrencyStateFromPlayfab, so an inventory without that currency never publishes a
    /// state here; diamonds are also mirrored into CurrencyController.
    /// </summary>
    public void GetUserInventory()
    {
        var request = new GetUserInventoryRequest() { };
        PlayFabClientAPI.GetUserInventory(
        request,
        result =>
        {
            foreach (var eachItem in result.VirtualCurrency)
            {
                Debug.Log("curr: " + eachItem.Key + " value: " + eachItem.Value);
                if (eachItem.Key == Constants.coinsCurrencyID)
                {
                    Constants.currentCoinsAmount = eachItem.Value;
                    returnedCurrencyStateFromPlayfab.Invoke();
                    didSetCurrency = true;
                }
                else if (eachItem.Key == Constants.diamondsCurrencyID)
                {
                    Constants.currentDiamondsAmount = eachItem.Value;
                    CurrencyController.actualNumberOfDiamonds = Constants.currentDiamondsAmount;
                }
            }

            foreach (var eachItem in result.Inventory)
            {
            }
        }, PlayFabErrorCallback);
    }

    /// <summary>
    /// Shared error handler that also raises logInProcessErrorEvent, so inventory failures surface
    /// as login errors.
    /// </summary>
    private void PlayFabErrorCallback(PlayFabError error)
    {
        Debug.Log(error.GenerateErrorReport());
        logInProcessErrorEvent.Invoke();
    }

    public void GetCurrencybalance()
    {
    }

    /// <summary>
    /// The server answers with the new balance, which OnAddedInGameCurrency treats as the
    /// authoritative amount.
    /// </summary>
    public void AddInGameCurrency (string id, int amount)
    {
        PlayFabClientAPI.AddUserVirtualCurrency(new AddUserVirtualCurrencyRequest
        {
            VirtualCurrency = id,
            Amount = amount
        },
        OnAddedInGameCurrency,
        OnAddGameCurrencyError);
    }

    /// <summary>
    /// Overwrites the local amount with the server balance instead of adding locally, so local and
    /// cloud values match after the call.
    /// </summary>
    void OnAddedInGameCurrency(ModifyUserVirtualCurrencyResult result)
    {
        int finalValue = result.Balance;
        string currId = result.VirtualCurrency;
        Debug.Log("OnAddedInGameCurrency: " + currId + " balance: " + finalValue);
        if (currId == Constants.coinsCurrencyID)
        {
            Constants.currentCoinsAmount = finalValue;
            CurrencyController.instance.CoinsBalanceChanged();
        }
        else if (currId == Constants.diamondsCurrencyID)
        {
            Constants.currentDiamondsAmount = finalValue;
            CurrencyController.actualNumberOfDiamonds = Constants.currentDiamondsAmount;
            CurrencyController.instance.DiamondsBalanceChanged();
        }
        else
        {
            Debug.Log("Greska: " + currId);
        }
    }

    void OnAddGameCurrencyError (PlayFabError error)
    {
        Debug.LogError("Error adding in game currency: " + error.Error + " " + error.ErrorMessage);
    }

    /// <summary>
    /// Counterpart of AddInGameCurrency; OnSubtractInGameCurrency also stores the returned balance.
    /// </summary>
    public void SubtractInGameCurrency(string id, int amount)
    {
        PlayFabClientAPI.SubtractUserVirtualCurrency(new SubtractUserVirtualCurrencyRequest
        {
            VirtualCurrency = id,
            Amount = amount
        },
        OnSubtractInGameCurrency,
        OnSubtractGameCurrencyError);
    }

    /// <summary>
    /// An unknown currency code is ignored here, with no log entry.
    /// </summary>
    void OnSubtractInGameCurrency(ModifyUserVirtualCurrencyResult result)
    {
        Debug.Log("OnSubtractInGameCurrency: " + result.VirtualCurrency + " balance: " + result.Balance);
        int finalValue = result.Balance;
        if (result.VirtualCurrency == Constants.coinsCurrencyID)
        {
            Constants.currentCoinsAmount = finalValue;
            CurrencyController.instance.CoinsBalanceChanged();
        }
        else if (result.VirtualCurrency == Constants.diamondsCurrencyID)
        {
            Constants.currentDiamondsAmount = finalValue;
            CurrencyController.actualNumberOfDiamonds = Constants.currentDiamondsAmount;
            CurrencyController.instance.DiamondsBalanceChanged();
        }
    }

    void OnSubtractGameCurrencyError(PlayFabError error)
    {
        Debug.LogError("Error adding in game currency: " + error.Error + " " + error.ErrorMessage);
    }

    /// <summary>
    /// OnGetUserStatisticsSuccess reads the first returned statistic, so the named statistic must
    /// exist for the player.
    /// </summary>
    public void GetPlayerStatistics(string statName)
    {
        PlayFabClientAPI.GetPlayerStatistics(
        new GetPlayerStatisticsRequest()
        {
            StatisticNames = new List<string> { statName }
        },
        OnGetUserStatisticsSuccess,
        OnGetUserStatisticsError);
    }

    void OnGetUserStatisticsSuccess(GetPlayerStatisticsResult result)
    {
        Debug.Log("stat name: " + result.Statistics[0].StatisticName);
        Debug.Log("stat value: " + result.Statistics[0].Value);
    }

    void OnGetUserStatisticsError(PlayFabError error)
    {

    }

    /// <summary>
    /// Sends one statistic update.
    /// </summary>
    public void UpdatePlayerStatistics(string statName, int statVersion, int statValue)
    {
        var request = new UpdatePlayerStatisticsRequest
        {
            // request.Statistics is a list, so multiple StatisticUpdate objects can be defined if required.
            Statistics = new List<StatisticUpdate> {
                new StatisticUpdate { StatisticName = statName, Value = statValue },
            }
        };
        PlayFabClientAPI.UpdatePlayerStatistics(request, result => { Debug.Log("Complete"); }, error => { Debug.Log(error.GenerateErrorReport()); });
    }
    
    /// <summary>
    /// MaxResultsCount of 1 returns only the player's own entry. NextReset is cast from a nullable
    /// value, so the statistic is expected to have a reset period, and NotificationManager.instance
    /// must exist whenever LeaderbordController.instance does.
    /// </summary>
    public void GetCustomLeaderboardAroundPlayer(string stat) // around player
    {
        GetLeaderboardAroundPlayerRequest request = new GetLeaderboardAroundPlayerRequest
        {
            StatisticName = stat,
            MaxResultsCount = 1,
            ProfileConstraints = new PlayerProfileViewConstraints { ShowDisplayName = true, ShowAvatarUrl = true, ShowLocations = true }
        };
        PlayFabClientAPI.GetLeaderboardAroundPlayer(request, result =>
        {
            if (result.Leaderboard.Count > 0)
            {
                if (LeaderbordController.instance != null)
                {
                    LeaderbordController.instance.leaderboardEndTime = (DateTime)result.NextReset;
                    NotificationManager.instance.leaderboardEndTime = (DateTime)result.NextReset;
                    NotificationManager.instance.leaderboardTimeSet = true;
                    LeaderbordController.instance.currentLeaderboardVersion = result.Version;
                }

                Debug.Log("leaderboardVersion: " + result.Version);
                LeaderboardCallback(result.Leaderboard);
            }
            else
            {
                Debug.Log("leaderboard empty");
            }
        }, LeaderboardError);
    }

    /// <summary>
    /// Rebuilds peopleAroundPlayer from scratch, flags the entry whose PlayFabId matches playerID
    /// as the local player, stores its position, then tells the leaderboard object the list is
    /// ready.
    /// </summary>
    void LeaderboardCallback(List<PlayerLeaderboardEntry> listOfPeople)
    {
        peopleAroundPlayer.listOfPeople = new List<LeaderboardPerson>();
        for (int i = 0; i < listOfPeople.Count; i++)
        {
            LeaderboardPerson tempPerson = new LeaderboardPerson();
            tempPerson.userName = listOfPeople[i].DisplayName;
            tempPerson.position = listOfPeople[i].Position;
            tempPerson.statValue = listOfPeople[i].StatValue;
            tempPerson.avatarLocation = listOfPeople[i].Profile.AvatarUrl;
            // Country is optional; entries without a location keep the default countryCode.
            if (listOfPeople[i].Profile.Locations != null && listOfPeople[i].Profile.Locations.Count > 0)
            {
                tempPerson.countryCode = listOfPeople[i].Profile.Locations[0].CountryCode.ToString();
            }
            if (listOfPeople[i].PlayFabId == playerID)
            {
                tempPerson.isLocalPerson = true;
                Debug.Log("found player around: " + listOfPeople[i].Position);
                LeaderbordController.realPlayerPosition = listOfPeople[i].Position;
            }
            peopleAroundPlayer.listOfPeople.Add(tempPerson);
        }
        if (GameObject.Find("LeaderbordController") != null)
        {
            GameObject.Find("LeaderbordController").SendMessage("AroundPlayerFilled");
        }
    }

    /// <summary>
    /// Asks for the player's own entry in an earlier leaderboard version, passed on for the
    /// last-week check.
    /// </summary>
    public void GetCustomLeaderboardAroundPlayerPreviousVersion(string stat, int version) // around player
    {
        GetLeaderboardAroundPlayerRequest request = new GetLeaderboardAroundPlayerRequest
        {
            StatisticName = stat,
            MaxResultsCount = 1,
            Version = version,
            ProfileConstraints = new PlayerProfileViewConstraints { ShowDisplayName = true }
        };
        PlayFabClientAPI.GetLeaderboardAroundPlayer(request, result =>
        {
            if (result.Leaderboard.Count > 0)
            {
                Debug.Log("leaderboardVersion: " + result.Version);
                LeaderboardCallbackPreviousVersion(result.Leaderboard);
            }
            else
            {
                Debug.Log("leaderboard empty");
            }
        }, LeaderboardError);
    }

    /// <summary>
    /// Reads only the first entry; the caller guarantees the list is non-empty.
    /// </summary>
    void LeaderboardCallbackPreviousVersion(List<PlayerLeaderboardEntry> listOfPeople)
    {
        Debug.Log("previousLVDisplayName: " + listOfPeople[0].DisplayName);
        Debug.Log("previousLVPosition: " + listOfPeople[0].Position);
        Debug.Log("previousLVStatValue: " + listOfPeople[0].StatValue);
        LeaderboardPerson tempPerson = new LeaderboardPerson();
        tempPerson.userName = listOfPeople[0].DisplayName;
        tempPerson.position = listOfPeople[0].Position;
        tempPerson.statValue = listOfPeople[0].StatValue;
        if (LeaderbordController.instance != null)
        {
            LeaderbordController.instance.LastWeekLeaderboardChecked(tempPerson);
        }
    }

    /// <summary>
    /// Requests at most 20 entries from the top. playerPositionSet is reset first and becomes true
    /// only if the local player appears in this page.
    /// </summary>
    public void GetCustomLeaderboardTop100(string stat)
    {
        playerPositionSet = false;
        GetLeaderboardRequest request = new GetLeaderboardRequest
        {
            StatisticName = stat,
            MaxResultsCount = 20,
            ProfileConstraints = new PlayerProfileViewConstraints { ShowDisplayName = true, ShowAvatarUrl = true, ShowLocations = true }
        };
        PlayFabClientAPI.GetLeaderboard(request, result =>
        {
            if (result.Leaderboard.Count > 0)
            {
                LeaderboardCallbackTop100(result.Leaderboard);
            }
            else
            {
                Debug.Log("leaderboard empty");
            }
        }, LeaderboardError);
    }

    void LeaderboardCallbackTop100(List<PlayerLeaderboardEntry> listOfPeople)
    {
        first100Players.listOfPeople = new List<LeaderboardPerson>();
        for (int i = 0; i < listOfPeople.Count; i++)
        {
            LeaderboardPerson tempPerson = new LeaderboardPerson();
            tempPerson.userName = listOfPeople[i].DisplayName;
            tempPerson.position = listOfPeople[i].Position;
            tempPerson.statValue = listOfPeople[i].StatValue;
            tempPerson.avatarLocation = listOfPeople[i].Profile.AvatarUrl;
            if (listOfPeople[i].Profile.Locations != null && listOfPeople[i].Profile.Locations.Count > 0)
            {
                tempPerson.countryCode = listOfPeople[i].Profile.Locations[0].CountryCode.ToString();
            }
            // Matching by playerID means the local player is found only after a login has stored
            // it.
            if (listOfPeople[i].PlayFabId == playerID)
            {
                Debug.Log("found player in top 50: "+ i);
                tempPerson.isLocalPerson = true;
                LeaderbordController.topPlayerPosition = listOfPeople[i].Position;
                playerPositionSet = true;
            }
            first100Players.listOfPeople.Add(tempPerson);
        }
        if (GameObject.Find("LeaderbordController") != null)
        {
            GameObject.Find("LeaderbordController").SendMessage("Top10Filled");
        }
    }

    void LeaderboardError(PlayFabError error)
    {
        Debug.Log("LeaderboardError: " + error.ErrorMessage);
    }


    /// <summary>
    /// Logs into 100 test accounts, testUserID800 to testUserID899. Each response replaces the
    /// client session and playerID, so each success handler acts on whichever login answered last.
    /// </summary>
    void FillLeaderboard ()
    {
        for (int i = 800; i < 900; i++)
        {
            var requestTest = new LoginWithCustomIDRequest
            {
                CustomId = "testUserID" + i.ToString(),
                TitleId = PlayFabSettings.TitleId,
                CreateAccount = true
            };
            PlayFabClientAPI.LoginWithCustomID(requestTest, OnLoginSuccessTest, OnLoginFailureTest);
        }
    }

    /// <summary>
    /// New test accounts get a name from fakePeople at counterForPeople, so fakePeople needs at
    /// least counterForPeople plus 100 entries; every test account submits 1000 to the weekly
    /// statistic.
    /// </summary>
    void OnLoginSuccessTest(LoginResult result)
    {
        playerID = result.PlayFabId;
        if (result.NewlyCreated)
        {
            UserIsNewlyCreated(); /// daj mu 500 novca 
            SetDisplayName(fakePeople.listOfPeople[counterForPeople].name);
            SetPlayFabAvatar("localAvatar" + UnityEngine.Random.Range(0, 4).ToString());
        }
        else
        {
            PlayerPrefs.SetString("CameraRoomAnimationShown", "aaa");
            GetPlayerDataForPiggybank ();
            Debug.Log("Old User Loged In " + result.LastLoginTime.ToString());
            GetPlayerDataCompletly();
        }
        UpdatePlayerStatistics("Durak Weekly Leaderboard", 1, 1000);
        counter++;
        counterForPeople++;
    }

    public void SetNameLastName (string nameTest, string surnameTest)
    {
        SetUserData("name", nameTest);
        SetUserData("surname", surnameTest);
    }

    void OnLoginFailureTest(PlayFabError error)
    {
        Debug.LogWarning("Something went wrong with your first API call.  :(");
        Debug.LogError("Here's some debug information:");
        Debug.LogError(error.GenerateErrorReport());
    }

    /// <summary>
    /// Saves both piggy bank amounts in one request, so they are written together.
    /// </summary>
    public void SetPlayerDataForPiggyBank (int piggyCoins, int piggyDiamonds)
    {
        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string> {
                    {"piggyCoins", piggyCoins.ToString()},
                    {"piggyDiamonds", piggyDiamonds.ToString()},
                }
        };
        PlayFabClientAPI.UpdateUserData(request,
        result =>
        {
            Debug.Log("Successfully updated user stats piggy");
        },
        error =>
        {
            Debug.Log("Got error setting user data");
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Cloud piggy bank amounts go through ReturnedData into PiggyBankController, which must exist
    /// when the answer arrives.
    /// </summary>
    public void GetPlayerDataForPiggybank ()
    {
        List<string> strings = new List<string>();
        strings.Add("piggyCoins");
        strings.Add("piggyDiamonds");
        GetUserDataRequest request = new GetUserDataRequest()
        {
            Keys = strings
        };
        PlayFabClientAPI.GetUserData(request, result =>
        {
            Debug.Log("Got user data:");
            if (result.Data == null || result.Data.Count == 0)
            {
                Debug.Log("No user data available");
            }
            else
            {
                foreach (var item in result.Data)
                {
                    Debug.Log("    " + item.Key + " == " + item.Value.Value);
                    ReturnedData(item.Key, item.Value.Value);
                }
            }
        }, error =>
        {
            Debug.Log("Got error retrieving user data:");
            Debug.Log(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Stored in the cloud under "lastRewardedLeaderboard"; GetPlayerDataCompletly reads it back
    /// into PlayerPrefs.
    /// </summary>
    public void SetLastCheckedLeaderboard(int version)
    {
        var request = new UpdateUserDataRequest
        {
            Data = new Dictionary<string, string> {{"lastRewardedLeaderboard", version.ToString()}}
        };
        PlayFabClientAPI.UpdateUserData(request,
        result =>
        {
            Debug.Log("Successfully updated user stats");
        },
        error =>
        {
            Debug.Log("Got error setting user data");
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Saves ten progress keys in one request. Time in game is written with the invariant culture,
    /// for example 12.5 stays "12.5" on any device locale, matching the parsing in ReturnedData.
    /// </summary>
    public void SetPlayerDataCompletly(UserSettingsSO userSettingsToSet)
    {
        var request = new UpdateUserDataRequest
        {
            /// ovde cuva lokalne podatke
            Data = new Dictionary<string, string> {
                    {"playerLevel", userSettingsToSet.GetPlayerLevel().ToString()},
                    {"playerXP", userSettingsToSet.GetPlayerXP().ToString()},
                    {"playerCoinsTotal", userSettingsToSet.GetPlayerCoinsTotal().ToString()},
                    {"playerDiamondsTotal", userSettingsToSet.GetPlayerDiamondsTotal().ToString()},
                    {"playerCurrentWinStrike", userSettingsToSet.GetPlayerCurrentWinStrike().ToString()},
                    {"playerBestWinStrike", userSettingsToSet.GetPlayerBestWinStrike().ToString()},
                    {"playerTotalWins", userSettingsToSet.GetPlayerTotalWins().ToString()},
                    {"playerTotalDraws", userSettingsToSet.GetPlayerTotalDraws().ToString()},
                    {"playerTotalLoses", userSettingsToSet.GetPlayerTotalLoses().ToString()},
                    {"playerTotalTimeInGame", userSettingsToSet.GetPlayerTotalTimeInGame().ToString(System.Globalization.CultureInfo.InvariantCulture)},
                    
                }
        };
        PlayFabClientAPI.UpdateUserData(request,
        result =>
        {
            Debug.Log("Successfully updated user stats");
        },
        error =>
        {
            Debug.Log("Got error setting user data");
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// Pushes the live userSettings object rather than a caller-supplied one.
    /// </summary>
    public void SetRefreshPlayerDataCompletly ()
    {
        /// refreshuje preko lokalnih uerSettings
        SetPlayerDataCompletly(userSettings);
    }

    /// <summary>
    /// playerTotalDraws is fetched here together with the piggy keys rather than in the main list
    /// of GetPlayerDataCompletly.
    /// </summary>
    private void GetPlayerDataCompletlyPiggy ()
    {
        List<string> strings = new List<string>();
        strings.Add("piggyCoins");
        strings.Add("piggyDiamonds");
        strings.Add("playerTotalDraws");
        GetUserDataRequest request = new GetUserDataRequest()
        {
            Keys = strings
        };
        PlayFabClientAPI.GetUserData(request, result =>
        {
            Debug.Log("Got user data:");
            if (result.Data == null || result.Data.Count == 0)
            {
                Debug.Log("No user data available");
            }
            else
            {
                foreach (var item in result.Data)
                {
                    Debug.Log("  piggy  " + item.Key + " == " + item.Value.Value);
                    ReturnedData(item.Key, item.Value.Value);
                }
            }
        }, error =>
        {
            Debug.Log("Got error retrieving user data:");
            Debug.Log(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Sends two independent requests whose answers can arrive in either order; both feed
    /// ReturnedData key by key.
    /// </summary>
    public void GetPlayerDataCompletly()
    {
        GetPlayerDataCompletlyPiggy();
        List<string> strings = new List<string>();
        strings.Add("playerLevel");
        strings.Add("playerXP");
        strings.Add("playerCoinsTotal");
        strings.Add("playerDiamondsTotal");
        strings.Add("playerCurrentWinStrike");
        strings.Add("playerBestWinStrike");
        strings.Add("playerTotalWins");
        strings.Add("playerTotalLoses");
        strings.Add("playerTotalTimeInGame");
        strings.Add("lastRewardedLeaderboard");
        GetUserDataRequest request = new GetUserDataRequest()
        {
            Keys = strings
        };
        PlayFabClientAPI.GetUserData(request, result =>
        {
            Debug.Log("Got user data:");
            if (result.Data == null || result.Data.Count == 0)
            {
                Debug.Log("No user data available");
            }
            else
            {
                foreach (var item in result.Data)
                {
                    Debug.Log("    " + item.Key + " == " + item.Value.Value);
                    ReturnedData(item.Key, item.Value.Value);
                }
            }
        }, error =>
        {
            Debug.Log("Got error retrieving user data:");
            Debug.Log(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Routes each cloud key to its local owner: most go to userSettings, time in game to
    /// CustomTimeController, piggy values to PiggyBankController and the last rewarded leaderboard
    /// to PlayerPrefs. Unknown keys are ignored, and a non-numeric value makes the parse throw.
    /// </summary>
    private void ReturnedData (string key, string value)
    {
        switch (key)
        {
            case "playerLevel":
                userSettings.SetPlayerLevel(int.Parse(value));
                break;
            case "playerXP":
                userSettings.SetPlayerXP(int.Parse(value));
                break;
            case "playerCoinsTotal":
                userSettings.SetTotalCoinsCollected(int.Parse(value));
                break;
            case "playerDiamondsTotal":
                userSettings.SetTotalDiamondsCollected(int.Parse(value));
                break;
            case "playerCurrentWinStrike":
                userSettings.SetPlayerWinStrike(int.Parse(value));
                break;
            case "playerBestWinStrike":
                userSettings.SetPlayerBestWinStrike(int.Parse(value));
                break;
            case "playerTotalWins":
                userSettings.SetPlayerTotalWins(int.Parse(value));
                break;
            case "playerTotalDraws":
                userSettings.SetPlayerTotalDraws(int.Parse(value));
                break;
            case "playerTotalLoses":
                userSettings.SetPlayerTotalLoses(int.Parse(value));
                break;
            case "playerTotalTimeInGame":
                CustomTimeController.instance.SetInGameTimeFromPlayfab(float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "piggyCoins":
                PiggyBankController.instance.SetCoins(int.Parse(value));
                break;
            case "piggyDiamonds":
                PiggyBankController.instance.SetDiamonds(int.Parse(value));
                break;
            case "lastRewardedLeaderboard":
                PlayerPrefs.SetInt(prefsKeyLastLeaderboard, int.Parse(value));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// When the VK session already exists user info is fetched at once; otherwise the handler is
    /// attached before Login so the callback cannot be missed.
    /// </summary>
    public void CallVKLogin ()
    {
        if (com.calroRix.VkUnityPlugin.VkApi.VkApiInstance.IsUserLoggedIn)
        {
            onLoggedInWithVK();
        }
        else
        {
            com.calroRix.VkUnityPlugin.VkApi.VkApiInstance.LoggedIn += this.onLoggedInWithVK;
            com.calroRix.VkUnityPlugin.VkApi.VkApiInstance.Login();
        }
    }

    /// <summary>
    /// Detaches itself so a later VK login does not run this handler twice, then asks VK for the
    /// user with the large original photo.
    /// </summary>
    public void onLoggedInWithVK()
    {
        try
        {
            com.calroRix.VkUnityPlugin.VkApi.VkApiInstance.LoggedIn -= this.onLoggedInWithVK;
        }
        catch (Exception)
        {
        }

        VKRequest APICallUserInfo = new VKRequest()
        {
            url = "users.get?user_ids=" + VkApi.CurrentToken.user_id + "&fields=photo_200_orig",
            CallBackFunction = this.OnGotUserInfoFirst
        };
        VkApi.VkApiInstance.Call(APICallUserInfo);
    }

    /// <summary>
    /// On a VK error it retries with the smaller photo field. On success the names and photo URL
    /// are stored before LogInWithVKID, because OnLoginSuccessVK reads them; the remembered key
    /// switches from device ID to VK ID.
    /// </summary>
    public void OnGotUserInfoFirst(VKRequest r)
    {
        if (r.error != null)
        {
            Debug.Log(r.error.error_msg);
            onLoggedInWithVK2();
            return;
        }
        Dictionary<string, object> json = Json.Deserialize(r.response) as Dictionary<string, object>;
        // The VK response is an array of users; the first entry is the requested user.
        List<object> responseList = (List<object>)json["response"];
        VKUser user = VKUser.Deserialize(responseList[0]);
        Debug.Log("user id is " + user.id);
        Debug.Log("user name is " + user.first_name);
        Debug.Log("user last name is " + user.last_name);
        Debug.Log("user photo is " + user.photo_200_orig);
        Debug.Log("povukao sliku 200 orig");
        userNameFromVK = user.first_name;
        userSurnameFromVK = user.last_name;
        vkPhotoURL = user.photo_200_orig;
        DownloadUserImage(user.photo_200_orig, user.id);
        LogInWithVKID(user.id.ToString());
        PlayerPrefs.DeleteKey("customPlayerID");
        PlayerPrefs.SetString("UserVKID", user.id.ToString());
    }

    /// <summary>
    /// Fallback request with the 50-pixel photo field; its callback raises logInProcessErrorEvent
    /// on a second error.
    /// </summary>
    public void onLoggedInWithVK2()
    {
        VKRequest APICallUserInfo = new VKRequest()
        {
            url = "users.get?user_ids=" + VkApi.CurrentToken.user_id + "&fields=photo_50",
            CallBackFunction = this.OnGotUserInfo
        };
        VkApi.VkApiInstance.Call(APICallUserInfo);
    }
    
    public void OnGotUserInfo(VKRequest r)
    {
        if (r.error != null)
        {
            logInProcessErrorEvent.Invoke();
            Debug.Log(r.error.error_msg);
            return;
        }
        Dictionary<string, object> json = Json.Deserialize(r.response) as Dictionary<string, object>;
        List<object> responseList = (List<object>)json["response"];
        VKUser user = VKUser.Deserialize(responseList[0]);
        Debug.Log("user id is " + user.id);
        Debug.Log("user name is " + user.first_name);
        Debug.Log("user last name is " + user.last_name);
        Debug.Log("1user photo is " + user.photo_50);
        userNameFromVK = user.first_name;
        userSurnameFromVK = user.last_name;
        vkPhotoURL = user.photo_50;
        DownloadUserImage(user.photo_50, user.id);
        LogInWithVKID(user.id.ToString());
        PlayerPrefs.DeleteKey("customPlayerID");
        PlayerPrefs.SetString("UserVKID", user.id.ToString());
    }

    /// <summary>
    /// Stores both names as player data and picks the display name from the first non-empty of
    /// name, surname, then a random number; for example an empty name with surname "Ivanov" gives
    /// "Ivanov".
    /// </summary>
    public void SetFullNameFromVK(string nameP, string surname)
    {
        SetUserData("name", nameP);
        SetUserData("surname", surname);
        if (nameP != string.Empty)
        {
            SetDisplayName(nameP);
        }
        else if (surname != string.Empty)
        {
            SetDisplayName(surname);
        }
        else
        {
            SetDisplayName("User" + UnityEngine.Random.Range(1000000, 1000000000).ToString());
        }
        // An empty VK photo URL becomes a random local avatar inside SetPlayFabAvatar.
        SetPlayFabAvatar(vkPhotoURL);
    }

    /// <summary>
    /// Downloads through the VK plugin and replaces userImage only on success; on failure the
    /// previous image stays.
    /// </summary>
    private void DownloadUserImage(string url, long id)
    {
        Action<DownloadRequest> OnDownLoaded = d =>
        {
            if (d.DownloadResult.error == null)
            {
                setUpImage(d.DownloadResult.texture);
            }
        };
        DownloadRequest r = new DownloadRequest()
        {
            url = url,
            onFinished = OnDownLoaded,
            CustomData = new object[] { id }
        };
        VkApi.Downloader.download(r);
    }

    /// <summary>
    /// Only initialises the Facebook controller; the PlayFab side of the Facebook login is
    /// OnFacebookLoggedIn.
    /// </summary>
    public void CallFBLogin ()
    {
        CustomFacebookContoller.instance.Init();
    }
    
    /// <summary>
    /// Needs a completed Facebook login, because it reads the current Facebook access token.
    /// </summary>
    public  void OnFacebookLoggedIn()
    {
        PlayFab.PlayFabClientAPI.LoginWithFacebook(new LoginWithFacebookRequest
        {
            CreateAccount = true, AccessToken = Facebook.Unity.AccessToken.CurrentAccessToken.TokenString
        }, OnPlayfabFacebookAuthComplete, OnPlayfabFacebookAuthFailed);
    }

    public void GetAccountInfo()
    {
        var request = new GetAccountInfoRequest();
        PlayFab.PlayFabClientAPI.GetAccountInfo(request, OnGetAccountInfoSuccess, OnPlayFabCallbackError);
    }

    /// <summary>
    /// Only logs; a missing TitleInfo throws inside the try and is written to the console instead.
    /// </summary>
    private void OnGetAccountInfoSuccess(GetAccountInfoResult result)
    {
        try
        {
            Debug.Log("result.AccountInfo.PlayFabId: " + result.AccountInfo.PlayFabId);
            Debug.Log("result.AccountInfo.DisplayName: " + result.AccountInfo.TitleInfo.DisplayName);
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
        }
    }

    private void OnPlayFabCallbackError(PlayFabError error)
    {

    }

    /// <summary>
    /// Gets server time from PlayFab and passes it to the leaderboard and notification controllers
    /// when they exist.
    /// </summary>
    public void SetCurrentTimeOnLeaderboard ()
    {
        GetTimeRequest request = new GetTimeRequest();
        PlayFabClientAPI.GetTime(request,
        result =>
        {
            Debug.Log("currTime: " + result.Time);
            Debug.Log("Successfully returned time");
            if (LeaderbordController.instance != null)
            {
                LeaderbordController.instance.SetCurrentTime(result.Time);
            }
            if (NotificationManager.instance != null)
            {
                NotificationManager.instance.SetCurrentTime(result.Time);
            }
        },
        error =>
        {
            Debug.Log("Got error returning time");
            Debug.Log(error.ErrorDetails);
        });
    }

    /// <summary>
    /// A new Facebook-backed account gets the Facebook names, avatar, local progress and the bonus.
    /// A returning one refreshes its name and avatar from Facebook on every login, then compares
    /// progress if the session was a guest or loads the cloud copy otherwise.
    /// </summary>
    private void OnPlayfabFacebookAuthComplete(PlayFab.ClientModels.LoginResult result)
    {
        Debug.Log("PlayFab Facebook Auth Complete.");
        playerID = result.PlayFabId;
        Debug.Log("OnLoginSuccessFB " + playerID);
        if (result.NewlyCreated)
        {
            Debug.Log("New User Created with fb account");
            FirstLogInToFacebook();
            UserIsNewlyCreated();
            DidLogIn();
            LogCustomEvent(CustomEventNames.First_Time_LogIn_With_FB);
        }
        else
        {
            if (CustomFacebookContoller.myName != string.Empty)
            {
                SetDisplayName( CustomFacebookContoller.myName);
            }
            else if (CustomFacebookContoller.mySurname != string.Empty)
            {
                SetDisplayName(CustomFacebookContoller.mySurname);
            }
            else
            {
                SetDisplayName("User" + UnityEngine.Random.Range(1000000, 1000000000).ToString());
            }
            SetPlayFabAvatar(CustomFacebookContoller.myAvatarURL);
            PlayerPrefs.SetString("CameraRoomAnimationShown", "aaa");
            Debug.Log("Old User Loged In From Facebook " + result.LastLoginTime.ToString());
            if (isGuest)
            {
                if (result.LastLoginTime != null)
                {
                    lastLoginTimeCloud = (DateTime)result.LastLoginTime;
                }
                else
                {
                    lastLoginTimeCloud = DateTime.MinValue;
                }
                ComparePreviousData();
            }
            else
            {
                GetPlayerDataCompletly();
                GetUserInventory();
                DidLogIn();
            }
        }
        isGuest = false;
        UpdatePlayerStatistics("Durak Weekly Leaderboard", 1, 0);
        GetPlayerProfileLocation(playerID);
    }

    /// <summary>
    /// Mirrors NewUserOnVK for Facebook: names and avatar first, then the local progress and
    /// currency.
    /// </summary>
    private void FirstLogInToFacebook()
    {
        SetUserData("name", CustomFacebookContoller.myName);
        SetUserData("surname", CustomFacebookContoller.mySurname);
        if (CustomFacebookContoller.myName != string.Empty)
        {
            SetDisplayName(CustomFacebookContoller.myName);
        }
        else if (CustomFacebookContoller.mySurname != string.Empty)
        {
            SetDisplayName(CustomFacebookContoller.mySurname);
        }
        else
        {
            SetDisplayName("User" + UnityEngine.Random.Range(1000000, 1000000000).ToString());
        }
        SetPlayFabAvatar(CustomFacebookContoller.myAvatarURL);
        CopyLocalDataToNewAccount();
    }

    /// <summary>
    /// Moves the cloud balance from the assumed starting amount to the local one. For example,
    /// local 1500 coins against 1000 adds 500, local 700 subtracts 300, and 3 diamonds against 5
    /// subtracts 2; equal amounts send an add of 0.
    /// </summary>
    private void CopyLocalDataToNewAccount ()
    {
        /// send current user settings to playfab
        SetPlayerDataCompletly(userSettings);
        if (initialCoins > Constants.currentCoinsAmount)
        {
            SubtractInGameCurrency(Constants.coinsCurrencyID, (initialCoins - Constants.currentCoinsAmount));
        }
        else
        {
            AddInGameCurrency(Constants.coinsCurrencyID, (Constants.currentCoinsAmount - initialCoins));
        }

        if (initialDiamonds > Constants.currentDiamondsAmount)
        {
            SubtractInGameCurrency(Constants.diamondsCurrencyID, (initialDiamonds - Constants.currentDiamondsAmount));
        }
        else
        {
            AddInGameCurrency(Constants.diamondsCurrencyID, (Constants.currentDiamondsAmount - initialDiamonds));
        }
    }

    /// <summary>
    /// Resets the counter and starts both compare fetches; the piggy fetch started inside
    /// GetPlayerDataForCompaing is not counted, so its values can still be missing when the dialog
    /// opens.
    /// </summary>
    private void ComparePreviousData()
    {
        Debug.Log("ComparePreviousData");
        compareTasksCompleted = 0;
        GetPlayerDataForCompaing(settingsFromFacebook);
        GetUserInventoryForComparing();
    }

    /// <summary>
    /// Each counted fetch calls this once on success; if either fails the count never reaches 2 and
    /// the dialog stays closed, while logInProcessErrorEvent is raised instead.
    /// </summary>
    private void ComparingDataReturned ()
    {
        Debug.Log("ComparingDataReturned");
        compareTasksCompleted++;
        if (compareTasksCompleted == 2)
        {
            compareTasksCompleted = 0;
            ShowCompareDialog();
        }
    }

    /// <summary>
    /// Hands both sides of the comparison and both login times to the dialog, then asks for server
    /// time so the dialog can show how long ago each login was.
    /// </summary>
    public void CompareDialogOpen ()
    {
        Debug.Log("CompareDialogOpen");
        ChooseProgressDialog.instance.SetSettings (userSettings, Constants.currentCoinsAmount, Constants.currentDiamondsAmount, settingsFromFacebook, coinsFromFacebook, diamondsFromFacebook);
        ChooseProgressDialog.instance.SetTimes(lastLoginTimeGuest, lastLoginTimeCloud);
        SetCurrentTimeForCompare();
    }

    /// <summary>
    /// Called right after the guest login; the stored time is read later by CompareDialogOpen.
    /// </summary>
    private void SetGuestLoginTime ()
    {
        GetTimeRequest request = new GetTimeRequest();
        PlayFabClientAPI.GetTime(request,
        result =>
        {
            lastLoginTimeGuest = result.Time;
        },
        error =>
        {
            Debug.Log("Got error returning time");
            Debug.Log(error.ErrorDetails);
            lastLoginTimeGuest = DateTime.MinValue;
        });
    }

    private void SetCurrentTimeForCompare()
    {
        GetTimeRequest request = new GetTimeRequest();
        PlayFabClientAPI.GetTime(request,
        result =>
        {
            Debug.Log("currTime: " + result.Time);
            Debug.Log("Successfully returned time");
            ChooseProgressDialog.instance.SetCurrentTime(result.Time);
        },
        error =>
        {
            Debug.Log("Got error returning time");
            Debug.Log(error.ErrorDetails);
        });
    }

    private void ShowCompareDialog ()
    {
        Debug.Log("ShowCompareDialog");
        MainSceneFlowControll.instance.ShowChooseProgressDialog();
    }

    /// <summary>
    /// True takes the cloud progress; false keeps the local one. Either way the chosen data is
    /// written back to the cloud and login is then reported and currency published.
    /// </summary>
    public void UserPickedSettings (bool newSettingsPicked)
    {
        if (newSettingsPicked)
        {
            // Local name and location are copied into the cloud settings first so CopySettings
            // keeps them instead of overwriting them.
            settingsFromFacebook.SetPlayerName(userSettings.GetPlayerName()); // tacno ispravno ime
            settingsFromFacebook.playerLocation = userSettings.playerLocation;
            settingsFromFacebook.countryCode = userSettings.countryCode;
            userSettings.CopySettings(settingsFromFacebook);
            Constants.currentCoinsAmount = coinsFromFacebook;
            Constants.currentDiamondsAmount = diamondsFromFacebook;
            CurrencyController.actualNumberOfDiamonds = Constants.currentDiamondsAmount;
            SetPlayerDataCompletly(userSettings);
            PiggyBankController.instance.SetCoins(tempPiggyCoins);
            PiggyBankController.instance.SetDiamonds(tempPiggyDiamonds);
            PiggyBankController.instance.RefreshCurrentOnPlayfab();
        }
        else
        {
            SetPlayerDataCompletly(userSettings);
            // Keeping local progress shifts the cloud balance by the difference: cloud 800 with
            // local 1200 adds 400, while cloud 1500 with local 1200 subtracts 300.
            if (coinsFromFacebook > Constants.currentCoinsAmount)
            {
                SubtractInGameCurrency(Constants.coinsCurrencyID, (coinsFromFacebook - Constants.currentCoinsAmount));
            }
            else
            {
                AddInGameCurrency(Constants.coinsCurrencyID, (Constants.currentCoinsAmount - coinsFromFacebook));
            }

            if (diamondsFromFacebook > Constants.currentDiamondsAmount)
            {
                SubtractInGameCurrency(Constants.diamondsCurrencyID, (diamondsFromFacebook - Constants.currentDiamondsAmount));
            }
            else
            {
                AddInGameCurrency(Constants.diamondsCurrencyID, (Constants.currentDiamondsAmount - diamondsFromFacebook));
            }
            PiggyBankController.instance.RefreshCurrentOnPlayfab();
        }
        DidLogIn();
        returnedCurrencyStateFromPlayfab.Invoke();
        didSetCurrency = true;
    }

    /// <summary>
    /// Reads the cloud balances into coinsFromFacebook and diamondsFromFacebook without touching
    /// Constants; negative balances are clamped to zero so the dialog never shows a negative
    /// amount.
    /// </summary>
    public void GetUserInventoryForComparing()
    {
        var request = new GetUserInventoryRequest() { };
        PlayFabClientAPI.GetUserInventory(
        request,
        result =>
        {
            foreach (var eachItem in result.VirtualCurrency)
            {
                Debug.Log("curr: " + eachItem.Key + " value: " + eachItem.Value);
                if (eachItem.Key == Constants.coinsCurrencyID)
                {
                    coinsFromFacebook = eachItem.Value;
                    if (coinsFromFacebook < 0)
                    {
                        coinsFromFacebook = 0;
                    }
                }
                else if (eachItem.Key == Constants.diamondsCurrencyID)
                {
                    diamondsFromFacebook = eachItem.Value;
                    if (diamondsFromFacebook < 0)
                    {
                        diamondsFromFacebook = 0;
                    }
                }
            }

            foreach (var eachItem in result.Inventory)
            {
            }
            // Counts as a completed compare fetch even if neither currency was present, in which
            // case the previous values stay.
            ComparingDataReturned();
        }, PlayFabErrorCallback);
    }

    /// <summary>
    /// Piggy values land in tempPiggyCoins and tempPiggyDiamonds, not in PiggyBankController.
    /// </summary>
    private void GetPlayerDataForCompaingPiggy(UserSettingsSO settingsSo)
    {
        List<string> strings = new List<string>();
        strings.Add("piggyCoins");
        strings.Add("piggyDiamonds");
        GetUserDataRequest request = new GetUserDataRequest()
        {
            Keys = strings
        };
        PlayFabClientAPI.GetUserData(request, result =>
        {
            Debug.Log("Got user data:");
            if (result.Data == null || result.Data.Count == 0)
            {
                Debug.Log("No user data available");
            }
            else
            {
                foreach (var item in result.Data)
                {
                    Debug.Log("    " + item.Key + " == " + item.Value.Value);
                    ReturnedDataForComparing(item.Key, item.Value.Value, settingsSo); /// key = trenutni, tempValue = iz playfaba
                }
            }
        }, error =>
        {
            Debug.Log("Got error retrieving user data:");
            Debug.Log(error.ErrorMessage);
        });
    }

    /// <summary>
    /// Fills the given settings object instead of userSettings, so the local progress stays
    /// untouched until the player chooses; an empty answer still counts as a completed fetch.
    /// </summary>
    public void GetPlayerDataForCompaing (UserSettingsSO settingsSo)
    {
        GetPlayerDataForCompaingPiggy(settingsSo);
        List<string> strings = new List<string>();
        strings.Add("playerLevel");
        strings.Add("playerXP");
        strings.Add("playerCoinsTotal");
        strings.Add("playerDiamondsTotal");
        strings.Add("playerCurrentWinStrike");
        strings.Add("playerBestWinStrike");
        strings.Add("playerTotalWins");
        strings.Add("playerTotalLoses");
        strings.Add("playerTotalTimeInGame");
        strings.Add("playerTotalDraws");
        GetUserDataRequest request = new GetUserDataRequest()
        {
            Keys = strings
        };
        PlayFabClientAPI.GetUserData(request, result =>
        {
            Debug.Log("Got user data:");
            if (result.Data == null || result.Data.Count == 0)
            {
                Debug.Log("No user data available");
            }
            else
            {
                foreach (var item in result.Data)
                {
                    Debug.Log("    " + item.Key + " == " + item.Value.Value);
                    ReturnedDataForComparing(item.Key, item.Value.Value, settingsSo); /// key = trenutni, tempValue = iz playfaba
                }
            }
            ComparingDataReturned();
        }, error =>
        {
            Debug.Log("Got error retrieving user data:");
            Debug.Log(error.ErrorMessage);
            logInProcessErrorEvent.Invoke();
        });
    }

    /// <summary>
    /// Same key routing as ReturnedData but into the temporary settings and piggy fields;
    /// lastRewardedLeaderboard is not handled here.
    /// </summary>
    private void ReturnedDataForComparing (string key, string value, UserSettingsSO tempSettingsSo)
    {
        switch (key)
        {
            case "playerLevel":
                tempSettingsSo.SetPlayerLevel(int.Parse(value));
                break;
            case "playerXP":
                tempSettingsSo.SetPlayerXP(int.Parse(value));
                break;
            case "playerCoinsTotal":
                tempSettingsSo.SetTotalCoinsCollected(int.Parse(value));
                break;
            case "playerDiamondsTotal":
                tempSettingsSo.SetTotalDiamondsCollected(int.Parse(value));
                break;
            case "playerCurrentWinStrike":
                tempSettingsSo.SetPlayerWinStrike(int.Parse(value));
                break;
            case "playerBestWinStrike":
                tempSettingsSo.SetPlayerBestWinStrike(int.Parse(value));
                break;
            case "playerTotalWins":
                tempSettingsSo.SetPlayerTotalWins(int.Parse(value));
                break;
            case "playerTotalDraws":
                tempSettingsSo.SetPlayerTotalDraws(int.Parse(value));
                break;
            case "playerTotalLoses":
                tempSettingsSo.SetPlayerTotalLoses(int.Parse(value));
                break;
            case "playerTotalTimeInGame":
                tempSettingsSo.SetPlayerTimeInGame(float.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "piggyCoins":
                tempPiggyCoins = int.Parse(value);
                break;
            case "piggyDiamonds":
                tempPiggyDiamonds = int.Parse(value);
                break;
            default:
                break;
        }
    }

    void OnPlayfabFacebookAuthFailed(PlayFabError error)
    {
        Debug.Log("PlayFab Facebook Auth Failed: " + error.GenerateErrorReport());
    }
    
    /// <summary>
    /// Email registration: the display name comes from the saved nickname, and an empty one becomes
    /// a random name inside SetDisplayName; login is reported before local progress and the bonus
    /// are copied into the new account.
    /// </summary>
    public void NewUserRegistered (RegisterPlayFabUserResult result)
    {
        isGuest = false;
        playerID = result.PlayFabId;
        SetDisplayName(PlayerPrefs.GetString("userNickname"));
        SetPlayFabAvatar("localAvatar" + UnityEngine.Random.Range(0, 4).ToString());
        Debug.Log("Congratulations, you made your first successful API call!" + result.ToString());
        UpdatePlayerStatistics("Durak Weekly Leaderboard", 1, 0);
        GetPlayerProfileLocation(playerID);
        DidLogIn();
        CopyLocalDataToNewAccount();
        UserIsNewlyCreated();
        LogCustomEvent(CustomEventNames.First_Time_LogIn_With_Email);
    }

    /// <summary>
    /// Email login reloads piggy bank values first, then either compares against guest progress or
    /// loads the cloud copy and reports login; the compare path reports login later in
    /// UserPickedSettings.
    /// </summary>
    public void UserLogInViaEmail(LoginResult result)
    {
        PlayerPrefs.SetString("CameraRoomAnimationShown", "aaa");
        GetPlayerDataForPiggybank();
        playerID = result.PlayFabId;
        if (isGuest)
        {
            /// uporedi lokalne i skinute torphije za return
            if (result.LastLoginTime != null)
            {
                lastLoginTimeCloud = (DateTime)result.LastLoginTime;
            }
            else
            {
                lastLoginTimeCloud = DateTime.MinValue;
            }
            ComparePreviousData();
        }
        else
        {
            GetPlayerDataCompletly();
            GetUserInventory();
            DidLogIn();
        }
        isGuest = false;
        GetPlayerProfileAvatarURL(playerID);
        UpdatePlayerStatistics("Durak Weekly Leaderboard", 1, 0);
        GetPlayerProfileLocation(playerID);
    }

    /// <summary>
    /// Asks for Facebook friends with their statistics, replaces playerFriends with the result and
    /// logs it.
    /// </summary>
    public void GetFriendsList()
    {
        var request = new GetFriendsListRequest
        {
            IncludeSteamFriends = false,
            IncludeFacebookFriends = true

        };

        request.ProfileConstraints = new PlayerProfileViewConstraints() { ShowStatistics = true};

        PlayFabClientAPI.GetFriendsList(request, result =>
        {
            Debug.Log("result: " + result.ToString());

            playerFriends.Clear();

            foreach (FriendInfo friend in result.Friends)
            {
                playerFriends.Add(friend);
            }

            GetFriendsCallbackSuccess();

        }, GetFriendsPlayFabErrorCallback);
    }

    /// <summary>
    /// Reads the first statistic of each friend, so every friend is expected to have a profile with
    /// at least one statistic.
    /// </summary>
    private void GetFriendsCallbackSuccess()
    {

        Debug.Log("GetFriendsCallbackSuccess: " + playerFriends.Count);

        for (int i = 0; i < playerFriends.Count; i++)
        {
            Debug.Log("Friends Name: " + playerFriends[i].TitleDisplayName);
            Debug.Log("Friends Name: " + playerFriends[i].Profile.Statistics.Count);
            Debug.Log("Friends Score: " + playerFriends[i].Profile.Statistics[0].Value);
        }
    }

    private void GetFriendsPlayFabErrorCallback(PlayFabError error)
    {
        // Logs only the message; the failure is not raised to any event.
        if (error != null) Debug.Log("GetFriendsPlayFabErrorCallback: " + error.ErrorMessage);
    }
}

/*
 * Tracks connectivity, a server-derived clock and total play time. Every 3 s CheckAllDomains
 * probes four sites and sets availability flags. Every 4 s, starting 1.5 s in, CheckConnection
 * waits 2 s, reads those flags, raises ConnectedToInternet or DisconnectedFromInternet when the
 * state changes, and fetches the time on reconnection. The time fetch tries timeURL, then
 * alternativeTimeURL, then PlayFab. Success stores the time, restarts a per-second offset counter
 * and raises TimeFetchedFromInternet, whose listener writes the first-entry keys that
 * CustomEventsController reads. Play time is loaded from PlayerPrefs, ticks every second and is
 * saved periodically.
 */
using System.Collections;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;
using System;



public class CustomTimeController : MonoBehaviour
{
    /// <summary>
    /// First instance wins; any later one destroys its own GameObject in Awake.
    /// </summary>
    public static CustomTimeController instance = null;

    public UnityEvent ConnectedToInternet;
    public UnityEvent DisconnectedFromInternet;
    public UnityEvent TimeFetchedFromInternet;
    /// <summary>
    /// Server time at the moment of the last successful fetch; GetCurrentTime adds timeInApp
    /// seconds to it.
    /// </summary>
    public DateTime dateTimeNowWhenStarted;
    
    private bool callOnPaused = false;
    /// <summary>
    /// Static and false at start, so the first successful check counts as a transition and raises
    /// ConnectedToInternet.
    /// </summary>
    public static bool connected = false;
    public static bool timeSetFromInternet = false;
    /// <summary>
    /// Forces the next successful check to raise ConnectedToInternet and fetch the time even if
    /// already connected; that check clears it.
    /// </summary>
    private bool checkFromDialog;
    

    // Internet variables
    private bool googleAvailable = false;
    private bool facebookAvailable = false;
    private bool yandexAvailable = false;
    private bool amazonAvailable = false;
    /// <summary>
    /// Counts connection transitions while notConnectedFirstScene is assigned; the object is
    /// activated on exactly the second one.
    /// </summary>
    private int counter = 0;

    // Time variables
    private float timeInApp = 0.0f;

    private string timeURL = "https://script.google.com/macros/s/YOUR_SCRIPT_ID/exec";
    private string alternativeTimeURL = "https://timeserver.example/api/time.php";

    // Location
    public Sprite flagSprite;
    public UserSettingsSO userSettings;
    private bool getLocation = true;

    // additiona
    private string urlForConnection = "https://google.com";

    // for internal callendar
    private float startSessionTime;
    private float timeInGame;
    private string prefsKeyForTimeInGame = "prefsKeyForTimeInGame";

    public GameObject notConnectedFirstScene;

    private void Awake()
    {

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }

        Debug.Log("time awake");

    }

    private void OnEnable()
    {
        TimeFetchedFromInternet.AddListener(TimeWasFetched);
    }

    private void Start()
    {
        // Loads and starts the play-time timer before the connection probes are scheduled.
        SetSpentTimeInGame();
        if (PlayerPrefs.HasKey("playerCountryCode"))
        {
            getLocation = false;
            string countryCode = PlayerPrefs.GetString("playerCountryCode", "US");
            string country = PlayerPrefs.GetString("playerCountry","USA");
            SetUserFlagAndCountry(countryCode, country);
        }
        callOnPaused = true;
        // Both timers start by method name, so renaming CheckAllDomains or CheckConnection
        // silently stops them.
        InvokeRepeating("CheckAllDomains", 0.0f, 3f);
        InvokeRepeating("CheckConnection", 1.5f, 4f);
    }

    private void CheckConnection()
    {
        // Stopping by name first keeps the timer from stacking CheckInternetConnection runs. The
        // dialog entry points start one without stopping the others.
        StopCoroutine("CheckInternetConnection");
        StartCoroutine("CheckInternetConnection");
    }

    

    public void CheckConnectionkFromDialog()
    {
        checkFromDialog = true;
        StartCoroutine("CheckInternetConnection");
    }

    public void CheckConnectionkFromDialogYandex()
    {
        checkFromDialog = true;
        urlForConnection = "https://yandex.com/";
        StartCoroutine("CheckInternetConnection");
    }

    private void CheckAllDomains()
    {
        StartCoroutine("CheckInternetConnectionGoogle");
        StartCoroutine("CheckInternetConnectionFacebook");
        StartCoroutine("CheckInternetConnectionAmazon");
        StartCoroutine("CheckInternetConnectionYandex");
    }

    IEnumerator CheckInternetConnectionGoogle()
    {
        using (UnityWebRequest request = UnityWebRequest.Get("https://google.com"))
        {
            yield return request.SendWebRequest();
            // isNetworkError is true only for transport failures, so a site answering with an HTTP
            // error status still counts as available.
            if (!request.isNetworkError)
            {
                googleAvailable = true;
            }
            else
            {
                googleAvailable = false;
            }
        }
    }

    IEnumerator CheckInternetConnectionFacebook()
    {
        using (UnityWebRequest request = UnityWebRequest.Get("https://facebook.com"))
        {
            yield return request.SendWebRequest();
            if (!request.isNetworkError)
            {
                facebookAvailable = true;
            }
            else
            {
                facebookAvailable = false;
            }
        }
    }

    IEnumerator CheckInternetConnectionAmazon()
    {
        using (UnityWebRequest request = UnityWebRequest.Get("https://amazon.com"))
        {
            yield return request.SendWebRequest();
            if (!request.isNetworkError)
            {
                amazonAvailable = true;
            }
            else
            {
                amazonAvailable = false;
            }
        }
    }

    IEnumerator CheckInternetConnectionYandex()
    {
        using (UnityWebRequest request = UnityWebRequest.Get("https://yandex.com"))
        {
            yield return request.SendWebRequest();
            if (!request.isNetworkError)
            {
                yandexAvailable = true;
            }
            else
            {
                yandexAvailable = false;
            }
        }
    }

    
    IEnumerator CheckInternetConnection()
    {
        
        // The 2-second wait gives the probes started by CheckAllDomains time to finish before
        // their flags are read.
        yield return new WaitForSeconds(2f);
        // Any one reachable site is enough to count as connected.
        if ( googleAvailable || facebookAvailable || amazonAvailable || yandexAvailable)
        {
            if (!connected || checkFromDialog)
            {
                checkFromDialog = false;
                if (notConnectedFirstScene != null)
                {
                    counter++;
                    // Tested with ==, so only the second transition activates the object; later
                    // ones leave it alone.
                    if (counter == 2)
                    {
                        notConnectedFirstScene.SetActive(true);

                    }

                }

                ConnectedToInternet.Invoke();
                Debug.Log("ConnectedToInternet");
                // The time fetch starts when the connection is first detected; fetches after that
                // come from focus changes or dialog checks.
                GetTime();
                connected = true;
            }
        }
        else
        {
            // DisconnectedFromInternet fires once per transition, not on every failed check.
            if (connected)
            {
                connected = false;
                DisconnectedFromInternet.Invoke();
                Debug.Log("DisconnectedFromInternet");
            }
        }
        
    }

    public void GetTime()
    {
        StartCoroutine("GetTimeOnInternet");
    }

    IEnumerator GetTimeOnInternet()
    {
        WWW link = new WWW(timeURL);
        // Yielding a WWW suspends the coroutine until the download finishes or fails.
        yield return link;

        if (link.error != null)
        {
            Debug.Log("Issues in connection");
            AlternativeDateTime();
        }
        else
        {
            string resTime = link.text;
            Debug.Log(resTime);
            try
            {
                // A body that DateTime.Parse cannot read goes to the same fallback as a network
                // error.
                dateTimeNowWhenStarted = DateTime.Parse(resTime);

                Debug.Log("Internet Time :" + dateTimeNowWhenStarted);
                timeSetFromInternet = true;
                // Cancelling before restarting keeps a single IncreaseTime repeater; two would
                // advance timeInApp twice per second.
                CancelInvoke("IncreaseTime");
                timeInApp = 0;
                InvokeRepeating("IncreaseTime", 1f, 1f);
                TimeFetchedFromInternet.Invoke();
                

            }
            catch (Exception)
            {
                Debug.Log("Issues in connection");
                AlternativeDateTime();
            }
        }
        link.Dispose();

    }

    private void TimeWasFetched()
    {
        // Only the first fetch ever writes these keys. FirstEntryTime holds the server-derived
        // time and FirstEntryLocalTime the device clock, both as DateTime.ToBinary values in
        // decimal text.
        if (!PlayerPrefs.HasKey("FirstEntryTime"))
        {
            PlayerPrefs.SetString("FirstEntryTime", GetCurrentTime().ToBinary().ToString());
            PlayerPrefs.SetString("FirstEntryLocalTime", System.DateTime.Now.ToBinary().ToString());
        }
    }

    void AlternativeDateTime()
    {
        Debug.Log("AlternativeDateTime method");
        StartCoroutine("GetTimeOnInternetAlternative");
    }

    IEnumerator GetTimeOnInternetAlternative()
    {
        WWW link = new WWW(alternativeTimeURL);
        yield return link;

        if (link.error != null)
        {
            Debug.Log("Issues in connection alternative");
            // PlayFab is the last fallback; if it also fails, nothing schedules another attempt
            // from here.
            PlayFabDateTime();
        }
        else
        {
            string resTime = link.text;
            Debug.Log(resTime);
            try
            {
                dateTimeNowWhenStarted = DateTime.Parse(resTime);

                Debug.Log("Internet Time alternative :" + dateTimeNowWhenStarted);
                timeSetFromInternet = true;
                CancelInvoke("IncreaseTime");
                timeInApp = 0;
                InvokeRepeating("IncreaseTime", 1f, 1f);
                TimeFetchedFromInternet.Invoke();
            }
            catch (Exception)
            {
                Debug.Log("Issues in connection alternative");
                PlayFabDateTime();
            }
        }
        link.Dispose();
    }

    private void PlayFabDateTime()
    {
        var request = new GetTimeRequest();
        PlayFab.PlayFabClientAPI.GetTime(request, result =>
        {
            dateTimeNowWhenStarted = result.Time.AddHours(8);
            timeSetFromInternet = true;
            CancelInvoke("IncreaseTime");
            timeInApp = 0;
            InvokeRepeating("IncreaseTime", 1f, 1f);
            Debug.Log("PlayFabDateTime: " + dateTimeNowWhenStarted);
            TimeFetchedFromInternet.Invoke();
            return;
        },
            error =>
            {
                // On error the stored time, timeInApp and timeSetFromInternet keep their earlier
                // values.
                Debug.Log("PlayFabDateTime Got error returning time");
                Debug.Log(error.ErrorDetails);
                return;
            });
    }

    

    public DateTime GetCurrentTime()
    {
        // Example: a fetch that returned 12:00:00 with timeInApp at 90 gives 12:01:30. Before any
        // fetch the base is DateTime's default value.
        var timeFromApp = dateTimeNowWhenStarted.AddSeconds(timeInApp);
        return timeFromApp;
    }

    private void IncreaseTime()
    {
        timeInApp++;
    }

    private void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            // Regaining focus restarts the primary fetch whatever the connection state; a failure
            // there still falls through to the alternatives.
            StopCoroutine("GetTimeOnInternet");
            StartCoroutine("GetTimeOnInternet");
        }
        
    }

    private void SetUserFlagAndCountry(string countryCode, string country)
    {
        try
        {
            // Resources.Load returns null for a missing flag instead of throwing. The empty catch
            // swallows other failures, such as an unassigned userSettings.
            flagSprite = Resources.Load<Sprite>("FlagsBig/" + countryCode);
            userSettings.flag = flagSprite;
            userSettings.SetPlayerLocation(country, countryCode);
        }
        catch (Exception)
        {
            
        } 
        
    }

    public float GetTimeInGame()
    {
        return timeInGame;
    }

    private void SetSpentTimeInGame()
    {
        timeInGame = PlayerPrefs.GetFloat(prefsKeyForTimeInGame, 0f);
        // Pushes the loaded value to the user settings at once, before the first tick one second
        // later.
        userSettings.SetPlayerTimeInGame(timeInGame);
        InvokeRepeating("TimerTickForInGame", 1f, 1f);
    }

    public void SetInGameTimeFromPlayfab(float arg)
    {
        // Overwrites the running counter; ticking and periodic saving continue from the new value.
        timeInGame = arg;
    }

    void TimerTickForInGame()
    {
        timeInGame++;
        // Saves when the whole-second count is a multiple of 10, for example at 30. Between saves
        // up to nine seconds exist only in memory, unless pause or disable saves them first.
        if((int)timeInGame % 10 == 0)
        {
            PlayerPrefs.SetFloat(prefsKeyForTimeInGame, timeInGame);
        }
        userSettings.SetPlayerTimeInGame(timeInGame);
    }

    private void OnDisable()
    {
        // Saves play time on disable, in addition to the periodic and pause saves.
        PlayerPrefs.SetFloat(prefsKeyForTimeInGame, timeInGame);
        // Removes the listener added in OnEnable.
        TimeFetchedFromInternet.RemoveListener(TimeWasFetched);
    }

    private void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // Only the pausing edge saves; resuming does nothing here.
            PlayerPrefs.SetFloat(prefsKeyForTimeInGame, timeInGame);
        }
        
    }

    public void GameHasStartedCheckInternet()
    {
        StartCoroutine("CheckInternetConnectionFirstTime");
    }

    IEnumerator CheckInternetConnectionFirstTime()
    {
        // A single probe of one site, independent of the flags the repeating checks maintain.
        WWW www = new WWW("https://google.com");
        // Wait for download to complete
        yield return www;

        if (www.error == null)
        {
            if (!connected)
            {
                ConnectedToInternet.Invoke();
                Debug.Log("ConnectedToInternet first time");
                GetTime();
                connected = true;
            }

        }
        else
        {
            if (connected)
            {
                connected = false;
                DisconnectedFromInternet.Invoke();
                Debug.Log("DisconnectedFromInternet first time");
            }

            // Runs on any failure, whatever the previous state, so notConnectedFirstScene must be
            // assigned before GameHasStartedCheckInternet is called.
            notConnectedFirstScene.SetActive(true);


        }
        www.Dispose();
        yield return null;
    }

}

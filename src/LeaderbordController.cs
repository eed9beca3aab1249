/*
 * Builds the weekly leaderboard screen from two PlayFab result lists and shows a countdown to the
 * week's end. After login, three requests go out; the two list callbacks each set a flag, and
 * whichever arrives second builds the list once. A one-second repeating timer turns elapsed real
 * time into days, hours or minutes left. After the around-player result arrives, the previous
 * week's standing is also checked, and a reward flag is raised for a top-20 finish. That week is
 * then recorded as handled both in PlayerPrefs and through the PlayFab controller.
 */
using UnityEngine;
using System;
using System.Linq;
using UnityEngine.UI;

public class LeaderbordController : MonoBehaviour {


    private PlayFabCustomController playfabControll;
    /// <summary>
    /// Zero-based positions; -1 means unknown. Both are reset when the component is disabled.
    /// </summary>
    public static int topPlayerPosition = -1;
    public static int realPlayerPosition = -1;

    public static LeaderbordController instance;

    [Header("CurrentLeaderboard")]
    public LeaderboardPeopleSO peopleAroundPlayer;
    public LeaderboardPeopleSO first100Players;

    [Header("PreviousLeaderboard")]
    [HideInInspector]
    public int currentLeaderboardVersion;

    private string leaderboardID = "Durak Weekly Leaderboard";

    [Header("TimeControll")]
    public System.DateTime initialTime;
    public System.DateTime currentTime;
    public System.DateTime leaderboardEndTime;
    public Text timeLeftText;
    /// <summary>
    /// Value of Time.realtimeSinceStartup when the server time was received, used as the base for
    /// elapsed time.
    /// </summary>
    private float timePassedFromStart;
    private bool timeSet;

    [Space(4)]
    public ScriptableText textKontainerDays1;
    public ScriptableText textKontainerDays2;
    public ScriptableText textKontainerDays3;
    public ScriptableText textKontainerDays4;
    public ScriptableText textKontainerDays5;
    public ScriptableText textKontainerDays6;
    public ScriptableText textKontainerDays7;
    public ScriptableText textKontainerHours;
    public ScriptableText textKontainerMinutes;

    private bool showTimeLeft = true;

	[Header("Other")]
    public GameObject leaderboardButton;
    public int testHoursAdd;
    private bool aroundFilled;
    private bool topTenFilled;
    /// <summary>
    /// Set on the first GenerateLeaderboard call and never cleared, so the list is built at most
    /// once for this component.
    /// </summary>
    private bool alreadyGenerated;
    public bool testLeaderboard;
    public GameObject followFrame;
    public GameObject playerpersonListItems;
    public GameObject[] personsListItems;
    public CustomStickyContent stickyController;

    /// <summary>
    /// PlayerPrefs key that holds the last leaderboard version whose result was handled; -1 when it
    /// is absent.
    /// </summary>
    private string prefsKeyLastLeaderboard = "lastAwardedLeaderboard";

    private LeaderboardPerson lastWeekPerson;
    public static bool showLastWeekResult;

    public void SetCurrentTime(DateTime now) {
        Debug.Log("SetCurrentTime: " + now.ToLongTimeString());
        initialTime = now;
        currentTime = now;
        timePassedFromStart = Time.realtimeSinceStartup;
        timeSet = true;
    }

    private void TimerTick() {

        // Real elapsed seconds are added to the received server time, so the local device clock is
        // not used. Once the end time is reached, the text is no longer updated and keeps its last
        // value.
        currentTime = initialTime.AddSeconds(Time.realtimeSinceStartup - timePassedFromStart);

        if(currentTime < leaderboardEndTime) {
            TimeSpan t = leaderboardEndTime.Subtract(currentTime);
            SetTimeTextCustom((float)t.TotalSeconds);
        }
    }

    private void SetTimeTextCustom(float timeRemaining) {

        // Before SetCurrentTime has run, no countdown is shown.
        if (!timeSet || !showTimeLeft) {
            timeLeftText.text = string.Empty;
            return;
        }

        int seconds = Mathf.CeilToInt(timeRemaining);

        if (seconds <= 0) {
            timeLeftText.text = string.Empty;
            return;
        }

        // Example: 200000 seconds gives 2 days, 55 % 24 = 7 hours and 3333 % 60 = 33 minutes.
        int days = seconds / 60 / 60 / 24;
        int hours = seconds / 60 / 60 % 24;
        int minutes = seconds / 60 % 60;

        if (days > 0) {
            int shownDays = days;

            // Days are rounded up when more than 12 hours remain. For example, 2 days 13 hours
            // shows the 3-day text, while 2 days 7 hours shows the 2-day text.
            if(hours > 12) {
                shownDays = days + 1;
            } else {
                shownDays = days;
            }

            string daysBodyData = "The event ends in *#* days";

            // Each day count has its own text, and these are used as they are with no number
            // substituted. Counts above 7 use the 7-day text.
            switch (shownDays) {
                case 1:
                    daysBodyData = textKontainerDays1.textData;
                    break;
                case 2:
                    daysBodyData = textKontainerDays2.textData;
                    break;
                case 3:
                    daysBodyData = textKontainerDays3.textData;
                    break;
                case 4:
                    daysBodyData = textKontainerDays4.textData;
                    break;
                case 5:
                    daysBodyData = textKontainerDays5.textData;
                    break;
                case 6:
                    daysBodyData = textKontainerDays6.textData;
                    break;
                case 7:
                    daysBodyData = textKontainerDays7.textData;
                    break;
                default:
                    daysBodyData = textKontainerDays7.textData;
                    break;
                        
            }
            timeLeftText.text = daysBodyData;
        }else if (hours > 0) {
            string hoursBody = textKontainerHours.textData;
            // Below one day, the hour count replaces the *#* placeholder. Below one hour, the
            // minute count replaces it instead.
            timeLeftText.text = hoursBody.Replace("*#*", hours.ToString());
        } else {
            string minutesBody = textKontainerMinutes.textData;
            timeLeftText.text = minutesBody.Replace("*#*", minutes.ToString());
        }
    }

    void Awake() {
        instance = this;
    }

    void OnEnable() {
        // The first tick comes one second after enabling, and then every second until OnDisable
        // cancels it.
        InvokeRepeating("TimerTick", 1, 1);
    }

    void OnDisable() {
        topPlayerPosition = -1;
        realPlayerPosition = -1;
        CancelInvoke("TimerTick");
    }

	void Start () {
        playfabControll = PlayFabCustomController.instance;

        // If login has not happened yet, nothing is requested here, and the requests wait for
        // LoggedInOnPlayfab to be called.
        if (playfabControll.isLogOnPlayfab) {
            LoggedInOnPlayfab();
        }
	}

    public void LoggedInOnPlayfab() {

        Debug.Log("leaderboard LoggedInOnPlayfab");

        playfabControll.GetCustomLeaderboardTop100(leaderboardID);
        playfabControll.GetCustomLeaderboardAroundPlayer(leaderboardID);
        // The list requests and the time request are started together. The two list results arrive
        // through AroundPlayerFilled and Top10Filled.
        playfabControll.SetCurrentTimeOnLeaderboard();
    }

    public void AroundPlayerFilled() {
        aroundFilled = true;
        // The previous week is checked only once per session, as tracked by
        // Constants.lastWeekLeaderboardShown, and it needs currentLeaderboardVersion to be set
        // already.
        if (topTenFilled) GenerateLeaderboard();

        if (!Constants.lastWeekLeaderboardShown) {
            CheckLastWeekLeaderboard();
        }
    }

    public void Top10Filled() {
        topTenFilled = true;
        if(aroundFilled) GenerateLeaderboard();
    }

    private void GenerateLeaderboard() {

        if (alreadyGenerated) {
            return;
        }
        alreadyGenerated = true;

        Debug.Log("broj ljudi u listi: " + first100Players.listOfPeople.Count);

        // The list is not built unless the top list has at least 20 entries. Because
        // alreadyGenerated is already set, a later call will not retry.
        if(first100Players.listOfPeople.Count < 20) {
            Debug.Log("nema 20 na listi");
            return;
        }

        Debug.Log("GenerateLeaderboard: endTime " + leaderboardEndTime);

        // A position found in the top list takes precedence over the around-player position.
        if (topPlayerPosition != -1 && topPlayerPosition != realPlayerPosition) {
            Debug.Log("sredjuje poziciju igraca");
            realPlayerPosition = topPlayerPosition;
        }

        if (realPlayerPosition == -1) {
            Debug.Log("ne znam poziciju igraca");
            return;
        }

        Debug.Log("realPlayerPosition: " + realPlayerPosition);
        Debug.Log("topPlayerPosition: " + topPlayerPosition);
        // Positions are zero-based, so 0 to 19 means the player is among the 20 rows shown. Test
        // mode instead marks entry 20 as the player.
        if ((realPlayerPosition <= 19) || testLeaderboard) {
            Debug.Log("u top 20 je: " + realPlayerPosition);
            stickyController.isPlayerFixed = false;

            if (testLeaderboard) {
                playerpersonListItems.GetComponent<LeaderboardPersonObject>().Init(first100Players.listOfPeople[20]);

                personsListItems[20].GetComponent<LeaderboardPersonObject>().SetPlayerFrame();

                stickyController.SetPlayerToFollow(personsListItems[20].GetComponent<RectTransform>());
            } else {
                // Positions 0 to 7 are visible when the list opens, so the sticky player row is
                // hidden and treated as already seen. Lower positions show the follow frame and
                // row until the sticky controller reaches the real row.
                if (realPlayerPosition < 8) {
                    stickyController.isPlayerAlreadySeen = true;
                    playerpersonListItems.SetActive(false);
                } else {
                    Debug.Log("u top 20 je : " + realPlayerPosition);
                    followFrame.SetActive(true);
                    playerpersonListItems.SetActive(true);
                }

                playerpersonListItems.GetComponent<LeaderboardPersonObject>().isFollowObject = true;
                playerpersonListItems.GetComponent<LeaderboardPersonObject>().actualIndex = realPlayerPosition;
                // The first entry of the around-player list is taken to be the player.
                playerpersonListItems.GetComponent<LeaderboardPersonObject>().Init(peopleAroundPlayer.listOfPeople[0]);

                personsListItems[realPlayerPosition].GetComponent<LeaderboardPersonObject>().SetPlayerFrame();

                stickyController.SetPlayerToFollow(personsListItems[realPlayerPosition].GetComponent<RectTransform>());
            }            
        } else {
            Debug.Log("nije u top 20");
            playerpersonListItems.SetActive(true);
            stickyController.isPlayerFixed = true;
            
            playerpersonListItems.SetActive(true);
            followFrame.SetActive(true);
            playerpersonListItems.GetComponent<LeaderboardPersonObject>().Init(peopleAroundPlayer.listOfPeople[0]);
        }

        AddPlayersToLeaderboard();

        showTimeLeft = true;

        leaderboardButton.SetActive(true);
    }

    private void AddPlayersToLeaderboard() {

        int numberOfPeopleInTop100 = first100Players.listOfPeople.Count;

        Debug.Log("last top first: " + first100Players.listOfPeople[numberOfPeopleInTop100-1].position);

        // Needs personsListItems to have at least as many rows as the top list has entries.
        for (int i = 0; i < numberOfPeopleInTop100; i++) {
            personsListItems[i].GetComponent<LeaderboardPersonObject>().Init(first100Players.listOfPeople[i]);
        }

        for(int i = numberOfPeopleInTop100; i < 20; i++) {
            personsListItems[i].SetActive(false);
        }
    }

    private void CheckLastWeekLeaderboard() {
        int lastAwardedLeaderboardVersion = PlayerPrefs.GetInt(prefsKeyLastLeaderboard, -1);

        Debug.Log("lastAwardedLeaderboard: " + lastAwardedLeaderboardVersion);
        Debug.Log("currentLeaderboardVersion: " + currentLeaderboardVersion);

        // A gap of at least 2 means the version just before the current one has not been handled.
        // For example, current 10 and stored 8 checks version 9, while stored 9 does nothing. With
        // no stored value, -1 makes any version of 1 or more qualify.
        if (currentLeaderboardVersion - lastAwardedLeaderboardVersion >= 2) {
            CheckLeaderboard(currentLeaderboardVersion - 1);
        }
    }

    private void CheckLeaderboard(int version) {
        playfabControll.GetCustomLeaderboardAroundPlayerPreviousVersion(leaderboardID, version);
    }

    public void LastWeekLeaderboardChecked(LeaderboardPerson person) {

        // A zero or negative score means the player did not take part that week, so nothing is
        // stored and no reward flag is raised.
        if (person.statValue > 0) {
            Debug.Log("last week you finished " + (person.position + 1).ToString() + " with score " + person.statValue.ToString());
        } else {
            //nisi ucestvovao u prosloj nedelji
            return;
        }

        lastWeekPerson = person;

        // Only a zero-based position of 0 to 19 raises the reward flag.
        if (person.position < 20) {
            //prikazuj poruku za nagradu
            showLastWeekResult = true;
        }
    }

    /// <summary>
    /// Call this when the result dialog has been shown. It records current minus 1 so
    /// CheckLastWeekLeaderboard stops asking for that version. It returns the stored entry, which
    /// stays null if LastWeekLeaderboardChecked never stored one.
    /// </summary>
    public LeaderboardPerson LastWeekResultDialogShown() {
        showLastWeekResult = false;
        PlayerPrefs.SetInt(prefsKeyLastLeaderboard, currentLeaderboardVersion - 1);
        PlayFabCustomController.instance.SetLastCheckedLeaderboard(currentLeaderboardVersion - 1);
        return lastWeekPerson;
    }
}

/*
 * Runs a games-played bonus. On the configured weekdays it opens a 24-hour window and counts games
 * toward a target that grows with each collected reward, showing progress, a countdown or a
 * collect button. The step, the game count and the window's end time (a DateTime binary string)
 * live in PlayerPrefs, so they survive restarts. Nothing starts until CustomTimeController
 * supplies network time; after that, a one-second CheckBonus timer refreshes the display until the
 * window ends, and a disconnect stops it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GamesPlayedBonusController : MonoBehaviour
{
    public GameObject bonusObject;
    public GameObject collectObject;
    public GameObject timeObject;
    public GameObject infoButton;
    public Text timeRemainingText;
    public Text gamesPlayedText;
    public Image fillImagePlayed;
    public GamesPlayedRewardsSO gamesPlayedRewards;

    private DateTime endingTime;

    int hoursFromBonus = 24;
    private string prefsKey = "GamesPlayedEndTime";

    private int stepOfBonus; // numberOfTimesBonusCollected

    /// <summary>
    /// The window only opens on these days, judged by CustomTimeController's time.
    /// </summary>
    public List<DayOfWeek> daysOfTheWeekToShow;
    /// <summary>
    /// Drives the animator's showBonus flag and gates CheckBonus. SetProgress sets it to true.
    /// </summary>
    private bool bonusActive;

    private int numberOfGamesForBonus;

    private bool listenersSet;

    /// <summary>
    /// Set once per component lifetime and never cleared, so a game finished before this panel
    /// loaded is credited only on the first BonusIsActive call.
    /// </summary>
    private bool lastGameChecked;

    public Animator gamesPlayedAnim;
    public Text infoText;

    private void OnEnable()
    {
        // Registers only when the time controller exists and listeners are not yet in place;
        // otherwise one retry runs two seconds later. If network time is already available, the
        // check runs at once instead of waiting for the next fetch event.
        if (CustomTimeController.instance != null && !listenersSet)
        {
            listenersSet = true;
            CustomTimeController.instance.TimeFetchedFromInternet.AddListener(TimeFetchedFromInternet);
            CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);

            if (CustomTimeController.connected && CustomTimeController.timeSetFromInternet)
            {
                CheckTimeAndTurnBonusOn();
            }
        }
        else
        {
            Invoke("SetListenersLater", 2f);
        }
    }

    void SetListenersLater()
    {
        if (CustomTimeController.instance != null && !listenersSet)
        {
            listenersSet = true;
            CustomTimeController.instance.TimeFetchedFromInternet.AddListener(TimeFetchedFromInternet);
            CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);

            if (CustomTimeController.connected && CustomTimeController.timeSetFromInternet)
            {
                CheckTimeAndTurnBonusOn();
            }
        }
    }

    /// <summary>
    /// Ignored while the bonus is showing, so a repeated fetch does not restart the timer or reopen
    /// a window.
    /// </summary>
    private void TimeFetchedFromInternet()
    {
        if (!bonusActive)
        {
            CheckTimeAndTurnBonusOn();
        }
    }

    private void ConnectedToInternet()
    {
    }

    /// <summary>
    /// Hides the bonus and stops the countdown. Both come back through TimeFetchedFromInternet once
    /// time is fetched again.
    /// </summary>
    private void DisconnectedFromInternet()
    {
        bonusActive = false;
        SetPositionOfBonus();
        CancelInvoke("CheckBonus");
    }

    private DateTime GetCurrentLocalTime()
    {
        DateTime currentTime = CustomTimeController.instance.GetCurrentTime();
        TimeZoneInfo localZone = TimeZoneInfo.Local;
        currentTime = currentTime.AddHours(-7 + localZone.BaseUtcOffset.Hours);
        Debug.Log("current local time: " + currentTime);
        return currentTime;
    }

    private DateTime GetCurrentTime()
    {
        DateTime currentTime = CustomTimeController.instance.GetCurrentTime();
        return currentTime;
    }

    /// <summary>
    /// Returns the target game count for the current step and reloads stepOfBonus from PlayerPrefs
    /// on the way. Friday and Saturday need 5 × 2^step (5, 10, 20). Other days need 3 at step 0 and
    /// 5 × 2^(step−1) after that (3, 5, 10), so weekend targets run one doubling ahead.
    /// </summary>
    int GetStepRequired()
    {
        int required = 0;

        bool doubleWeekend = false;
        DateTime currentTime = GetCurrentTime();
        if(currentTime.DayOfWeek == DayOfWeek.Friday || currentTime.DayOfWeek == DayOfWeek.Saturday)
        {
            doubleWeekend = true;
        }

        stepOfBonus = PlayerPrefs.GetInt("stepOfBonus", 0);

        if (doubleWeekend)
        {
            required = 5 * (int)Math.Pow(2, stepOfBonus);
        }
        else
        {
            if (stepOfBonus == 0)
            {
                required = 3;
            }
            else
            {
                required = 5 * (int)Math.Pow(2, stepOfBonus - 1);
            }
        }

        return required;
    }

    void CheckTimeAndTurnBonusOn()
    {
        Debug.Log("CheckTimeAndTurnBonusOn: 1");
        numberOfGamesForBonus = GetStepRequired();

        int playedGames = PlayerPrefs.GetInt("numberOfPlayedGames", 0);
        // A reached target shows the collect button whatever the time. The count is clamped, so
        // the bar reads 5/5 rather than 7/5.
        if (playedGames >= numberOfGamesForBonus)
        {
            playedGames = numberOfGamesForBonus;
            collectObject.SetActive(true);
            infoButton.SetActive(false);
            timeObject.SetActive(false);
            bonusActive = true;
            SetPositionOfBonus();
            Debug.Log("CheckTimeAndTurnBonusOn: 2");
            SetProgress(playedGames, numberOfGamesForBonus);
        }
        else
        {
            if (PlayerPrefs.HasKey(prefsKey))
            {
                Debug.Log("CheckTimeAndTurnBonusOn: 3");
                // The end time is stored as the string form of DateTime.ToBinary. The GetString
                // default is not reached, because HasKey was checked.
                long endingTimeBinary = Convert.ToInt64(PlayerPrefs.GetString(prefsKey, GetCurrentTime().AddHours(hoursFromBonus).ToBinary().ToString()));
                endingTime = DateTime.FromBinary(endingTimeBinary);

                DateTime currentTime = GetCurrentTime();
                // An unexpired window resumes its countdown. CancelInvoke first keeps a second
                // InvokeRepeating from running CheckBonus twice per second.
                if (currentTime < endingTime)
                {
                    Debug.Log("CheckTimeAndTurnBonusOn: 4");
                    CancelInvoke("CheckBonus");
                    InvokeRepeating("CheckBonus", 1f, 1f);
                    BonusIsActive();
                }
                else
                {
                    Debug.Log("CheckTimeAndTurnBonusOn: 5");
                    // An expired window reopens only on a listed weekday.
                    CheckDayOfTheWeek();
                }
            }
            else
            {
                Debug.Log("CheckTimeAndTurnBonusOn: 6");
                CheckDayOfTheWeek();
            }
        }
    }

    /// <summary>
    /// Removes the listeners too, so re-enabling the component registers them again and checks
    /// the time, which restarts the timer cancelled here.
    /// </summary>
    void OnDisable()
    {
        listenersSet = false;
        if (CustomTimeController.instance != null)
        {
            CustomTimeController.instance.TimeFetchedFromInternet.RemoveListener(TimeFetchedFromInternet);
            CustomTimeController.instance.ConnectedToInternet.RemoveListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.RemoveListener(DisconnectedFromInternet);
        }
        CancelInvoke("CheckBonus");
    }

    /// <summary>
    /// Each tick refreshes the counts and the countdown until endingTime passes. Then the timer
    /// stops itself and the bonus is hidden.
    /// </summary>
    void CheckBonus()
    {
        if (!bonusActive)
        {
            return; 
        }
        DateTime currentTime = GetCurrentTime();
        if (currentTime < endingTime)
        {
            BonusIsActive();
        }
        else
        {
            CancelInvoke("CheckBonus");
            bonusActive = false;
            SetPositionOfBonus();
        }
    }

    bool CheckIsActiveDay()
    {
        DateTime currentTime = GetCurrentTime();
        Debug.Log(currentTime.DayOfWeek);
        if (daysOfTheWeekToShow.Contains(currentTime.DayOfWeek))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// A new window starts clean: step 0, zero games, and an end time 24 hours ahead, which is both
    /// saved and kept in endingTime.
    /// </summary>
    void CheckDayOfTheWeek()
    {
        Debug.Log("CheckDayOfTheWeek");
        if (CheckIsActiveDay())
        {
            DateTime currentTime = GetCurrentTime();
            Debug.Log("day for the bonus");
            PlayerPrefs.SetInt("stepOfBonus", 0);
            PlayerPrefs.SetString(prefsKey, currentTime.AddHours(hoursFromBonus).ToBinary().ToString());
            endingTime = currentTime.AddHours(hoursFromBonus);
            PlayerPrefs.SetInt("numberOfPlayedGames", 0);
            InvokeRepeating("CheckBonus", 1f, 1f);
            BonusIsActive();
        }
    }

    void BonusIsActive()
    {
        stepOfBonus = PlayerPrefs.GetInt("stepOfBonus", 0);

        numberOfGamesForBonus = GetStepRequired();
        int playedGames = PlayerPrefs.GetInt("numberOfPlayedGames", 0);
        // BonusIsActive runs on every tick, so a game added by GamePlayed shows up here within a
        // second.
        if (playedGames >= numberOfGamesForBonus)
        {
            playedGames = numberOfGamesForBonus;
            collectObject.SetActive(true);
            infoButton.SetActive(false);
            timeObject.SetActive(false);
        }
        else
        {
            collectObject.SetActive(false);
            timeObject.SetActive(true);
            infoButton.SetActive(true);
            TimeSpan ts = endingTime.Subtract(GetCurrentTime());
            SetTimeRemaining((float)ts.TotalSeconds);
        }

        SetProgress(playedGames, numberOfGamesForBonus);

        if (!lastGameChecked)
        {
            lastGameChecked = true;
            CheckLastGame();
        }
    }

    void CheckLastGame()
    {
        // Credits one game only if the last result dialog closed with a win. The close flag is
        // cleared either way, so the same game is not counted twice.
        if(WinLoseDialog.didCloseWinLose && WinLoseDialog.iWon)
        {
            WinLoseDialog.didCloseWinLose = false;
            GamePlayed();
        }
        WinLoseDialog.didCloseWinLose = false;
    }

    /// <summary>
    /// Rounds up to whole seconds and drops the hours field under one hour. For example, 3725.2 s
    /// becomes 3726 and shows 01:02:06, and 59.5 s becomes 60 and shows 01:00.
    /// </summary>
    void SetTimeRemaining(float seconds)
    {
        int x = Mathf.CeilToInt(seconds);

        int hours = x / 3600;
        int minutes = (x / 60) % 60;
        int final_seconds = x % 60;

        if(hours >= 1)
        {
            timeRemainingText.text = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, final_seconds);
        }
        else
        {
            timeRemainingText.text = string.Format("{0:00}:{1:00}", minutes, final_seconds);
        }
    }

    void SetProgress(int currentPlayed, int maxPlayed)
    {
        gamesPlayedText.text = currentPlayed.ToString() + "/" + maxPlayed.ToString();

        // Bar width runs from 45 (no games) to 280 (target reached); 3 of 5 gives 0.6 × 235 + 45 =
        // 186. maxPlayed comes from GetStepRequired, which never returns less than 3.
        float percentage = (float)currentPlayed / (float)maxPlayed;
        float newSize = percentage * 235 + 45;

        fillImagePlayed.rectTransform.sizeDelta = new Vector2(newSize, 48);

        // Drawing the progress also marks the bonus active and shows it.
        bonusActive = true;
        SetPositionOfBonus();
    }

    public void SetPositionOfBonus()
    {
        gamesPlayedAnim.SetBool("showBonus", bonusActive);
    }

    /// <summary>
    /// Only increments the stored count. The display changes when BonusIsActive next runs.
    /// </summary>
    public void GamePlayed()
    {
        Debug.Log("Increase games won bonus");
        int playedGames = PlayerPrefs.GetInt("numberOfPlayedGames", 0);
        playedGames++;
        PlayerPrefs.SetInt("numberOfPlayedGames", playedGames);
    }

    /// <summary>
    /// Pays out for the step just completed, raises the step and clears the count. The re-check
    /// then resumes the countdown toward the next, larger target if the window is still open.
    /// </summary>
    public void RewardCollected()
    {
        stepOfBonus = PlayerPrefs.GetInt("stepOfBonus", 0);
        AddReward(stepOfBonus);

        stepOfBonus += 1;
        PlayerPrefs.SetInt("stepOfBonus", stepOfBonus);

        PlayerPrefs.SetInt("numberOfPlayedGames", 0);
        CheckTimeAndTurnBonusOn();
    }

    private void AddReward(int step)
    {
        PricesController.instance.AddGamesPlayedReward(step);
    }

    /// <summary>
    /// Replaces each "#" with the current target. After the first call the text holds no "#", so
    /// later calls leave it as it is.
    /// </summary>
    public void InfoOpened()
    {
        string numberToReplace = numberOfGamesForBonus.ToString();
        infoText.text = infoText.text.Replace("#", numberToReplace);
    }
}

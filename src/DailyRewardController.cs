/*
 * Decides whether to show the daily reward dialog, using internet time supplied by
 * CustomTimeController. After a collect, a 24 hour block follows. Otherwise the active day counts
 * whole days from a stored start time, and the dialog shows when that day exceeds the last
 * collected day. Results go out through the static showDailyDialog and activeDay, and DialogShown,
 * DayAddedToBank and RewardCollected update the stored state.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

public class DailyRewardController : MonoBehaviour {
    public static DailyRewardController instance;
    public static bool showDailyDialog;
    /// <summary>
    /// One-based day counted from the stored start time.
    /// </summary>
    public static int activeDay = 1;

    int durationInDays = 7;
    /// <summary>
    /// Length of the block window after a collect.
    /// </summary>
    int hoursFromBonus = 24;
    DateTime startingTime;
    string prefsKey = "dailyBonusTime";
    string prefsKeyDay = "dailyBonusLastDayCollected";

    /// <summary>
    /// Holds the time of the last collect as DateTime.ToBinary text.
    /// </summary>
    string prefsKeyForBlocking = "dailyBonusRewardBlock";

    bool listenersSet = false;

    void Awake(){
        instance = this;
    }

    void OnEnable(){
        Debug.Log("daily OnEnable");
        // Listeners are added on every enable and removed in OnDisable, so each enable pairs with
        // one removal.
        if(CustomTimeController.instance != null) {
            CustomTimeController.instance.TimeFetchedFromInternet.AddListener(TimeFetchedFromInternet);
            CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);

            if(CustomTimeController.connected && CustomTimeController.timeSetFromInternet){
                CheckTimeAndTurnBonusOn();
            }
        } else {
            Invoke("SetListenersLater", 2f);
        }
    }

    void OnDisable(){
        if(CustomTimeController.instance != null) {
            CustomTimeController.instance.TimeFetchedFromInternet.RemoveListener(TimeFetchedFromInternet);
            CustomTimeController.instance.ConnectedToInternet.RemoveListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.RemoveListener(DisconnectedFromInternet);
        }
    }

    private void SetListenersLater(){
        if(CustomTimeController.instance != null && listenersSet == false) {
            listenersSet = true;
            CustomTimeController.instance.TimeFetchedFromInternet.AddListener(TimeFetchedFromInternet);
            CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);
            if(CustomTimeController.connected && CustomTimeController.timeSetFromInternet){
                CheckTimeAndTurnBonusOn();
            }
        }
    }

    private void TimeFetchedFromInternet(){
        CheckTimeAndTurnBonusOn();
    }

    private void ConnectedToInternet(){
    }

    private void DisconnectedFromInternet(){
    }

    private System.DateTime GetCurrentTime(){
        System.DateTime currentTime = CustomTimeController.instance.GetCurrentTime();
        return currentTime;
    }

    void CheckTimeAndTurnBonusOn(){
        Debug.Log("CheckTimeAndTurnBonusOn daily");
        bool showDialog = false;
        // Cleared first so that every early return leaves the dialog hidden.
        showDailyDialog = false;
        if(PlayerPrefs.HasKey(prefsKeyForBlocking)){
            long lastCollectBinary = System.Convert.ToInt64(PlayerPrefs.GetString(prefsKeyForBlocking, GetCurrentTime().ToString()));
            DateTime lastCollectTime = System.DateTime.FromBinary(lastCollectBinary);

            // Example: a collect 20 hours ago returns here; at 25 hours the block key is deleted
            // and the day check runs.
            if(GetCurrentTime().Subtract(lastCollectTime).TotalHours < hoursFromBonus){
                Debug.Log("nije proslo 24 sata od poslednjeg collecta");
                return;
            }else {
                Debug.Log("proslo je 24 sata od poslednjeg collecta");
                PlayerPrefs.DeleteKey(prefsKeyForBlocking);
            }
        }

        

        if(PlayerPrefs.HasKey(prefsKey)){
            // HasKey was checked, so the stored binary value is read and the default is not used.
            long startingTimeBinary = System.Convert.ToInt64(PlayerPrefs.GetString(prefsKey, GetCurrentTime().ToString()));
            startingTime = System.DateTime.FromBinary(startingTimeBinary);
            int lastDayCollected = PlayerPrefs.GetInt(prefsKeyDay, 0);
            DateTime currentTime = GetCurrentTime();

            // One-based like the first run's day 1: whole days since the start, plus one. 30 hours
            // gives 2 and 10 hours gives 1.
            activeDay = (int)currentTime.Subtract(startingTime).TotalDays + 1;

            Debug.Log("activeDay: " + activeDay);
            Debug.Log("dayCollectedLast: " + lastDayCollected);

            // With no stored last day, lastDayCollected is 0, so any activeDay shows the dialog.
            if(activeDay > lastDayCollected){
                Debug.Log("day is bigger");
                showDialog = true;
            } else {
                Debug.Log("day is smaller");
            }
        } else {
            // With no start time yet, day 1 is offered.
            Debug.Log("daily starts now");
            activeDay = 1;
            showDialog = true;

        }

        if(showDialog){
            showDailyDialog = true;
        }
    }

    /// <summary>
    /// activeDay is 0 only when the clock reads over a day before the stored start; for example, 36
    /// hours earlier gives (int)(-1.5) + 1 = 0, and the start is then reset to now.
    /// </summary>
    public void DialogShown(){
        showDailyDialog = false;
        System.DateTime currentTime = GetCurrentTime();
        if(activeDay == 0){
            PlayerPrefs.SetString(prefsKey, currentTime.ToBinary().ToString());
            activeDay = 1;
        }
    }

    /// <summary>
    /// Starts the day count from now on the first banked day; later calls only clear the flag.
    /// </summary>
    public void DayAddedToBank(int day){
        showDailyDialog = false;
        Debug.Log("DayAddedToBank: " + day);
        if(!PlayerPrefs.HasKey(prefsKey)){
            PlayerPrefs.SetString(prefsKey, GetCurrentTime().ToBinary().ToString());
            return;
        }
    }

    /// <summary>
    /// Starts the block window and clears the start and the last day, so the next check after 24
    /// hours begins again at day 1.
    /// </summary>
    public void RewardCollected(){

        showDailyDialog = false;
        PlayerPrefs.SetString(prefsKeyForBlocking, GetCurrentTime().ToBinary().ToString());
        PlayerPrefs.DeleteKey(prefsKey);
        PlayerPrefs.DeleteKey(prefsKeyDay);
    }
}

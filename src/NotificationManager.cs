/*
 * Chooses which local notifications to schedule when the app is paused, and cancels all of them
 * when it starts or resumes. Each choice names an entry of the notifications list by index, and
 * the static counter it increments is read by NotificationSO to stagger fire times. Times come
 * from CustomTimeController, from PlayerPrefs timestamps stored as DateTime.ToBinary strings, and,
 * for the leaderboard, from a base time given to SetCurrentTime and advanced with
 * Time.realtimeSinceStartup. Inside CheckAndScheduleAllNotifications the order matters: the
 * retention step sets daysFromSpecialBonus3 before the leaderboard step compares against it, and
 * both values gate the later notifications.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using System;

public class NotificationManager : MonoBehaviour{

    public static NotificationManager instance = null;

    public FirebaseConfigSO firebaseConfig;

    public List<NotificationSO> notifications;

    /// <summary>
    /// Reset on start and on resume, and increased once per scheduled notification, so it counts
    /// the notifications scheduled in the current pause.
    /// </summary>
    public static int numberOfScheduledNotifications;

    /// <summary>
    /// Once set by ScheduleFreePassBonusNotification, this stops the four-hours bonus notification
    /// from being scheduled.
    /// </summary>
    private bool freePassActive = false;

    public DateTime leaderboardEndTime;

    public DateTime initialTime;

    public DateTime currentTime;

    /// <summary>
    /// Realtime seconds at the moment SetCurrentTime ran, used to advance initialTime without
    /// asking the clock again.
    /// </summary>
    private float timePassedFromStart;

    [HideInInspector]
    public bool leaderboardTimeSet = false;

    public LevelSettingsSO levelSettings;

    public UserSettingsSO userSettings;

    /// <summary>
    /// Whole days left until the leaderboard ends and until the third-day mark. They are reset to 7
    /// and 100 on each pass, so without a leaderboard time or a recent first entry they never equal
    /// 0 or 2.
    /// </summary>
    private int daysFromLeaderboard = 7;
    private int daysFromSpecialBonus3 = 100;
    private int daysFromSpecialBonus7 = 100;

    public string prefsKey4Hours = "FourHoursCollectionTime";
    public string prefsKeyLuckySpin = "LuckySpinFreeTime";

    private void Awake()
    {
        instance = this;
    }

    private void Start(){
        // Clears anything scheduled during an earlier pause, so notifications do not pile up.
        numberOfScheduledNotifications = 0;
        Communication.instance.CancelNotifications();
    }

    /// <summary>
    /// notifIndex must be a valid index into notifications, or the list throws.
    /// </summary>
    public void ScheduleNotification(int notifIndex, int seconds){
        notifications[notifIndex].ScheduleNotification(seconds);
        numberOfScheduledNotifications++;
    }

    void OnApplicationPause(bool pauseStatus){
        Debug.Log("OnApplicationPause notifications");
        if (pauseStatus){

            Debug.Log("OnApplicationPause");
            CheckAndScheduleAllNotifications();


            // Test mode schedules every entry at i*10 seconds. NotificationSO raises any delay
            // under 60 seconds to 60, so the first several entries share the same base delay.
            if (Communication.testLocalNotifications){
                for (int i = 0; i < notifications.Count; i++){
                    ScheduleNotification(i, i * 10);
                }
            }

        }
        else{
            // Resuming cancels everything, because it will all be scheduled again at the next
            // pause.
            numberOfScheduledNotifications = 0;
            Communication.instance.CancelNotifications();
        }
    }

    void ResetIconNumber()
    {
        SetIconNotificationNUmber(0);
    }

    void CheckAndSetIconNumber()
    {
        // Counts the active flags, from 0 to 3, one each for free spin, four-hours bonus and
        // special offer.
        int iconNumber = 0;
        if (LuckySpinVideoController.isFreeSpin)
        {
            iconNumber += 1;
        }
        if (HoursBonusController.fourHoursBonusCollectActive)
        {
            iconNumber += 1;
        }
        if (Constants.specialOfferActive)
        {
            iconNumber += 1;
        }
        SetIconNotificationNUmber(iconNumber);
    }

    void SetIconNotificationNUmber(int iconNumber)
    {
    }

    void CheckAndScheduleAllNotifications(){
        if (!Constants.notificationsEnabled){
            return;
        }
        // The retention step must run before the leaderboard step, because
        // ScheduleLeaderboardResetNotification reads daysFromSpecialBonus3.
        ScheduleNotificationForRetention();
        ScheduleLeaderboardResetNotification();
        if (!PlayerPrefs.HasKey("freePassUsed")){
            ScheduleFreePassBonusNotification();
        }
        Debug.Log("daysFromSpecialBonus3: " + daysFromSpecialBonus3);
        Debug.Log("daysFromLeaderboard: " + daysFromLeaderboard);


        // A value of 0 means that event falls less than one day away, since the days are
        // truncated. On such a day the bonus, spin and level-up notifications are not scheduled.
        if (daysFromLeaderboard != 0 && daysFromSpecialBonus3 != 0){
            if (!freePassActive){
                Schedule4HoursBonusNotification();
            }

            ScheduleLuckySpinNotification();
            ScheduleCloseToLevelUpNotification();
        }

        // The games-played promotion fires 3 days out, so it is skipped when the leaderboard or
        // the third-day mark is exactly 2 whole days away.
        if (daysFromLeaderboard != 2 && daysFromSpecialBonus3 != 2){
            ScheduleGamesPlayedPromotionNotification();
        }



    }

    void ScheduleFreePassBonusNotification(){
        freePassActive = true;
        int time = 3600 * 2; // 2 hours
        ScheduleNotification(15, time);
    }

    void Schedule4HoursBonusNotification(){
        if (PlayerPrefs.HasKey(prefsKey4Hours)){
            // The stored value is a DateTime.ToBinary number kept as a string. The notification is
            // scheduled only while that time is still ahead; guests get entry 1 and others get
            // entry 0.
            long v = System.Convert.ToInt64(PlayerPrefs.GetString(prefsKey4Hours));
            DateTime oldDate = DateTime.FromBinary(v);
            DateTime now = GetCurrentTime();
            TimeSpan ts = oldDate.Subtract(now);
            if (ts.TotalSeconds > 0){
                if (PlayFabCustomController.instance.isGuest){
                    ScheduleNotification(1, (int)ts.TotalSeconds);
                }
                else{
                    ScheduleNotification(0, (int)ts.TotalSeconds);
                }

            }
        }
    }

    void ScheduleLuckySpinNotification(){
        if (PlayerPrefs.HasKey(prefsKeyLuckySpin)){
            long v = System.Convert.ToInt64(PlayerPrefs.GetString(prefsKeyLuckySpin, GetCurrentTime().ToBinary().ToString()));
            DateTime oldDate = DateTime.FromBinary(v);
            // The spin becomes free one day after the stored time. Each user type then gets one of
            // two entries with equal odds.
            oldDate = oldDate.AddDays(1);
            DateTime now = GetCurrentTime();
            TimeSpan ts = oldDate.Subtract(now);
            if (ts.TotalSeconds > 0){

                if (PlayFabCustomController.instance.isGuest){
                    if (UnityEngine.Random.Range(0, 100) < 50){
                        ScheduleNotification(3, (int)ts.TotalSeconds);
                    }
                    else{
                        ScheduleNotification(5, (int)ts.TotalSeconds);
                    }

                }
                else{
                    if (UnityEngine.Random.Range(0, 100) < 50){
                        ScheduleNotification(2, (int)ts.TotalSeconds);
                    }
                    else{
                        ScheduleNotification(4, (int)ts.TotalSeconds);
                    }

                }
            }
        }
    }

    /// <summary>
    /// Must be called before leaderboardTimeSet is relied on, because the leaderboard step works
    /// out the current time from these values.
    /// </summary>
    public void SetCurrentTime(DateTime now){
        Debug.Log("SetCurrentTime: " + now.ToLongTimeString());
        initialTime = now;
        currentTime = now;
        timePassedFromStart = Time.realtimeSinceStartup;
    }

    void ScheduleLeaderboardResetNotification(){

        daysFromLeaderboard = 7;
        if (leaderboardTimeSet){
            // For example, if initialTime is 12:00 and this was set at realtime 100 s, then at
            // realtime 400 s currentTime is 12:05.
            currentTime = initialTime.AddSeconds(Time.realtimeSinceStartup - timePassedFromStart);
            if (leaderboardEndTime > currentTime){
                TimeSpan ts = leaderboardEndTime.Subtract(currentTime);
                int rndMax = 100;
                if (PlayFabCustomController.instance.isGuest){
                    // With rndMax 75, guests never draw 75 or more, so entry 8 goes only to
                    // registered users.
                    rndMax = 75;
                }
                // Truncated: 2.9 days becomes 2. If that equals daysFromSpecialBonus3, the
                // leaderboard notification is dropped for that day.
                daysFromLeaderboard = (int)ts.TotalDays;
                if (daysFromLeaderboard == daysFromSpecialBonus3){
                    Debug.Log("leaderboard je istog dana kad i special bonus...ne prikazuj notif za leaderboard");
                    return;
                }
                int rnd = UnityEngine.Random.Range(0, rndMax);
                if (rnd < 25){
                    ScheduleNotification(6, (int)ts.TotalSeconds);
                }
                else if (rnd < 50){
                    ScheduleNotification(7, (int)ts.TotalSeconds);
                }
                else if (rnd < 75){
                    ScheduleNotification(9, (int)ts.TotalSeconds);
                }
                else{
                    ScheduleNotification(8, (int)ts.TotalSeconds);
                }
            }
        }


    }

    void ScheduleChurnNotification(){
        if (firebaseConfig.WillChurn()){
            // Seven days in seconds; guests get entry 11 and others get entry 10.
            int time = 3600 * 24 * 7;
            if (PlayFabCustomController.instance.isGuest){
                ScheduleNotification(11, time);
            }
            else{
                ScheduleNotification(10, time);
            }
        }
    }

    void ScheduleGamesPlayedPromotionNotification(){
        int time = 3600 * 24 * 3;
        ScheduleNotification(12, time);
    }

    /// <summary>
    /// At or beyond the second-to-last level index, the default level's threshold is used; below
    /// that, the next level's threshold is used. True when XP reaches 90 percent of it, for example
    /// 900 of 1000.
    /// </summary>
    bool CheckLevelProgress(){
        int level = userSettings.GetPlayerLevel();
        int xp = userSettings.GetPlayerXP();
        if (level >= levelSettings.GetLevelsCount() - 1){
            if (xp >= (int)(levelSettings.GetDefaultLevel().amountOfXPToLevelUp * 0.9f)){
                return true;
            }
        }
        else{
            LevelConfig levelConfig = new LevelConfig();
            levelConfig = levelSettings.GetLevel(level + 1);
            if (xp >= (int)(levelConfig.amountOfXPToLevelUp * 0.9f)){
                return true;
            }
        }

        return false;
    }

    void ScheduleCloseToLevelUpNotification(){
        if (CheckLevelProgress()){
            int time = 3600 * 24;
            if (UnityEngine.Random.Range(0, 100) < 50){
                ScheduleNotification(13, time);
            }
            else{
                ScheduleNotification(14, time);
            }
        }
    }

    void ScheduleNotificationForRetention(){

        // FirstEntryTime is written on the first pause ever, so a brand-new user measures three
        // days from that moment.
        daysFromSpecialBonus3 = 100;
        if (!PlayerPrefs.HasKey("FirstEntryTime")){
            PlayerPrefs.SetString("FirstEntryTime", GetCurrentTime().ToBinary().ToString());
        }

        long v = System.Convert.ToInt64(PlayerPrefs.GetString("FirstEntryTime", GetCurrentTime().ToBinary().ToString()));
        DateTime firstEntry = DateTime.FromBinary(v);

        DateTime now = GetCurrentTime();
        TimeSpan timeFromEntry = now.Subtract(firstEntry);

        if (timeFromEntry.TotalDays < 3){
            
            var next3Days = firstEntry.AddDays(3);
            TimeSpan timeUntil3day = next3Days.Subtract(GetCurrentTime());
            // For example, a first entry 1.5 days ago leaves 1.5 days, which becomes 1 here, and
            // the notification is scheduled in 129600 seconds.
            daysFromSpecialBonus3 = (int)timeUntil3day.TotalDays;
            ScheduleNotificationOnThirdDay((int)timeUntil3day.TotalSeconds);
        }

    }

    void ScheduleNotificationOnThirdDay(int seconds){
        if (PlayFabCustomController.instance.isGuest){
            ScheduleNotification(11, seconds);
        }
        else{
            ScheduleNotification(10, seconds);
        }
    }

    void ScheduleNotificationOnSeventhDay(int seconds){
        if (PlayFabCustomController.instance.isGuest){
            ScheduleNotification(11, seconds);
        }
        else{
            ScheduleNotification(10, seconds);
        }
    }

    /// <summary>
    /// Every scheduling step reads time from CustomTimeController.instance, which must already
    /// exist when the app pauses.
    /// </summary>
    private DateTime GetCurrentTime(){
        DateTime now = CustomTimeController.instance.GetCurrentTime();
        return now;
    }


}

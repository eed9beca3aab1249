/*
 * Holds the settings of one Android local notification and schedules it through a method on the
 * current Unity activity. ScheduleNotification sets the delay to at least 60 seconds, moves it
 * into set hours of the day, fills in the player's name and next level, wraps the text with emojis
 * picked by notifId, and passes the text, ids, indices and colour components to Java.
 */
using System;
using UnityEngine;


[CreateAssetMenu(fileName = "notif", menuName = "CardTemplate/Create Notification", order = 30)]
public class NotificationSO : ScriptableObject{

    public string notifName;

    public int notifId;

    public ScriptableText notifScriptableText;

    public UserSettingsSO userSettings;

    public bool usesName = false;
    public bool usesLevel = false;

    public int icoIndex = 0;

    /// <summary>
    /// -1 is passed to Java unchanged when no big image or sound index is set.
    /// </summary>
    public int bigImageIndex = -1;

    public int soundIndex = -1;

    public Color notifColor;

    public void ScheduleNotification(int secondsUntilNotif){


        if (secondsUntilNotif < 60){
            secondsUntilNotif = 60;
        }

        secondsUntilNotif = GetActualSecondsToNotification(secondsUntilNotif);

        string text = notifScriptableText.textData;

        if (usesName){
            text = text.Replace("[Name]", userSettings.GetPlayerName());
        }

        if (usesLevel){
            // The level is shown plus one, so a stored level of 4 appears as 5.
            text = text.Replace("*#*", (userSettings.GetPlayerLevel() + 1).ToString());
        }

        text = Emojis.emojisInstance.VratiEmotikonePreNotifikacije(notifId) + text + Emojis.emojisInstance.VratiEmotikonePosleNotifikacije(notifId);

        // The using blocks dispose of the Java handles once the call returns.
        using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
            using (AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity")){
                ajo.Call("ScheduleNotification", text, notifId, secondsUntilNotif, icoIndex, bigImageIndex, soundIndex, notifColor.r, notifColor.g, notifColor.b);
            }
        }
    }

    /// <summary>
    /// Fire hours 11–12 and 18–20 are kept as they are. Other times move to just after 11:00 or
    /// 18:00, or to 11:00 on the next day, plus 120 seconds for each notification already
    /// scheduled. For example, a fire time of 08:30:00 adds 7200+1800+60 seconds and lands at
    /// 11:01:00 before that offset.
    /// </summary>
    private int GetActualSecondsToNotification(int secondsUntilNotification){
        int secondsFromToday = 0;
        DateTime fireTime = DateTime.Now.AddSeconds(secondsUntilNotification);


        if (fireTime.Hour > 10 && fireTime.Hour < 13){
            secondsFromToday = secondsUntilNotification;
        }
        else if (fireTime.Hour > 17 && fireTime.Hour < 21){
            secondsFromToday = secondsUntilNotification;
        }
        else if (fireTime.Hour < 11) {
            int timefromCurrentTimeTo10H = (10 - fireTime.Hour) * 3600 + (60 - fireTime.Minute) * 60 + (60 - fireTime.Second);
            secondsFromToday = secondsUntilNotification + timefromCurrentTimeTo10H + NotificationManager.numberOfScheduledNotifications * 12 * 10;
        }
        else if (fireTime.Hour < 18){
            int timefromCurrentTimeTo17H = (17 - fireTime.Hour) * 3600 + (60 - fireTime.Minute) * 60 + (60 - fireTime.Second);
            secondsFromToday = secondsUntilNotification + timefromCurrentTimeTo17H + NotificationManager.numberOfScheduledNotifications * 12 * 10;
        }
        else{
            // For hours 21–23: for example, 21:00:00 adds 7200+3600+60 seconds to reach 00:01:00,
            // then 39600 more seconds to reach 11:01:00.
            int timeFromMidnightTo11H = 39600; //11 hours
            int timefromCurrentTimeToMidnight = (23 - fireTime.Hour) * 3600 + (60 - fireTime.Minute) * 60 + (60 - fireTime.Second);
            secondsFromToday = secondsUntilNotification + timeFromMidnightTo11H + timefromCurrentTimeToMidnight + NotificationManager.numberOfScheduledNotifications * 12 * 10;
        }

        return secondsFromToday;
    }

    /// <summary>
    /// Treats each char's low 8 bits as one byte and decodes the bytes as UTF-8, so it suits
    /// strings whose chars each hold a single byte.
    /// </summary>
    public string DecodeFromUtf8(string utf8String)
    {
        // copy the string as UTF-8 bytes.
        byte[] utf8Bytes = new byte[utf8String.Length];
        for (int i = 0; i < utf8String.Length; ++i)
        {
            utf8Bytes[i] = (byte)utf8String[i];
        }

        return System.Text.Encoding.UTF8.GetString(utf8Bytes, 0, utf8Bytes.Length);
    }

}

/*
 * Forwards game analytics events from Unity to the Android activity. Each public logging method
 * picks a Java method name and its arguments, then hands them to a CallAndroid helper, which
 * fetches UnityPlayer.currentActivity and calls that method on it. Room-entry, rewarded, shop and
 * started-purchase events first call SetTimes and SetBalance to refresh cached fields, then send
 * those fields with the event. SetTimes reads CustomTimeController.instance and the serialized
 * userSettingsSo, so both must be set before those events fire. Milestone methods send an event
 * only when the count they are given matches one of their fixed values.
 */
using UnityEngine;
using System;

public class CustomEventsController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake without a duplicate check, so the most recently awakened controller is the
    /// one other code reaches.
    /// </summary>
    public static CustomEventsController instance;
    /// <summary>
    /// Shared by all instances and created by whichever instance's Start runs first while it is
    /// still null.
    /// </summary>
    public static MyCustomEvent myCustomEvent;

    /// <summary>
    /// Incremented by DialogShown and held only in memory, so it starts at zero each time this
    /// component is created.
    /// </summary>
    private int numberOfShownDialogs;
    /// <summary>
    /// One-based room number set by EnteredRoom; it stays 0 until that method is first called.
    /// </summary>
    private int lastPlayedRoom;

    private int daysSinceInstall;
    /// <summary>
    /// Four-digit HHmm string of the local clock written by SetTimes, for example 9:05 gives
    /// "0905"; it stays null until SetTimes has run.
    /// </summary>
    private string localTimeOfPurchase;
    private int timeSpentInGame;
    private int coinsBalance;
    private int diamondsBalance;

    private int numberOfPlayedGames;


    public UserSettingsSO userSettingsSo;

    private void Awake()
    {
        instance = this;
    }


    private void Start()
    {
        // The event is static and shared, so every instance that starts adds its own EventFired
        // listener to it, and removes it when destroyed.
        if(myCustomEvent == null)
        {
            myCustomEvent = new MyCustomEvent();
        }
        myCustomEvent.AddListener(EventFired);

        // Only the presence of this PlayerPrefs key is checked, never its value, so first_open is
        // sent once for as long as the stored preferences survive.
        if (!PlayerPrefs.HasKey("firstEntryLog"))
        {
            PlayerPrefs.SetString("firstEntryLog", "aaa");
            LogEventOnAppsFlyer("first_open");
        }
        
    }

    private void OnDestroy()
    {
        if (myCustomEvent != null)
        {
            myCustomEvent.RemoveListener(EventFired);
        }
    }

    private void EventFired(string arg)
    {
        Debug.Log("event fired: " + arg);
    }

    public void NormalEvent(string ev)
    {
        CallAndroidFunction("LogNormalEventEverywhere", ev);
    }

    public void TutorialStarted()
    {
        CallAndroidFunction("LogSpecialEvent", "TutorialBegin");
        
    }

    public void TutorialCompleted()
    {
        CallAndroidFunction("LogSpecialEvent", "TutorialComplete");
        
    }

    public void AchievementUnlocked(string achId)
    {
        // Both strings go to the Java LogSpecialEventWithValue method, the first as the event name
        // and the second as its value.
        CallAndroidFunction("LogSpecialEventWithValue", "LogAchievementOnFirebase", achId);
    }

    public void LeveledUp(int level)
    {
        CallAndroidFunction("LogSpecialEventWithValue", "LogLevelUpOnFirebase", level.ToString());
        
    }

    public void CoinsEarned(int amount)
    {
        // Picks the (string, int) overload, so the amount reaches Java as an int rather than as
        // text.
        CallAndroidFunction("LogEarnCurrency", "coins", amount);
    }

    public void DiamondsEarned(int amount)
    {
        CallAndroidFunction("LogEarnCurrency", "diamonds", amount);
    }

    public void CoinsSpent(string item, int amount)
    {
        // Uses the four-argument overload: the currency name, the item and the amount, in that
        // order.
        CallAndroidFunction("LogSpentCurrency", "coins", item, amount);
    }

    public void DiamondsSpent(string item, int amount)
    {
        CallAndroidFunction("LogSpentCurrency", "diamonds", item, amount);
    }

    public void LogCustomEvent(CustomEventNames eventName)
    {
        // ToString on the enum gives the member name, so games_won_1 is logged under the text
        // "games_won_1".
        Debug.Log("LogCustomEvent: " + eventName.ToString());
        CallAndroidFunction("LogNormalEventEverywhere", eventName.ToString());
    }

    public void LogCustomEventWithAppsFlyer(CustomEventNames eventName)
    {
        // Sends the AppsFlyer event first, then the same name through LogNormalEventEverywhere.
        LogEventOnAppsFlyer(eventName.ToString());
        LogCustomEvent(eventName);
    }

    public void LogCustomEvent(string eventName)
    {
        Debug.Log("LogCustomEvent: " + eventName);
        CallAndroidFunction("LogNormalEventEverywhere", eventName);
    }

    public void LogCustomEventWithAmount(string eventName, string amount)
    {
        CallAndroidFunction("LogSpecialEventWithValue", eventName, amount);
    }

    public void LogEventOnAppsFlyer(string eventName)
    {
        CallAndroidFunction("LogEventOnAppsFlyer", eventName);
    }

    public void PlayerEnteredRoom3()
    {
        // Each room-entry method sends two separate calls: a LogEnterEvent carrying the refreshed
        // counters, and a plain AppsFlyer event with the same name.
        LogPlayerEnter(CustomEventNames.Player_Entered_Room_3.ToString());
        LogEventOnAppsFlyer(CustomEventNames.Player_Entered_Room_3.ToString());
    }

    public void PlayerEnteredRoom6()
    {
        LogPlayerEnter(CustomEventNames.Player_Entered_Room_6.ToString());
        LogEventOnAppsFlyer(CustomEventNames.Player_Entered_Room_6.ToString());
    }

    public void PlayerEnteredRoom7()
    {
        LogPlayerEnter(CustomEventNames.Player_Entered_Room_7.ToString());
        LogEventOnAppsFlyer(CustomEventNames.Player_Entered_Room_7.ToString());
    }

    void LogPlayerEnter(string eventName)
    {
        // The balances are refreshed here even though the enter payload does not carry them, so a
        // later PurchaseConfirmationDialog or PurchaseSuccesfull sends these values.
        SetTimes();
        SetBalance();
        CallAndroidEnterFunction(eventName,timeSpentInGame, numberOfPlayedGames, daysSinceInstall, Constants.sessionNumber);
    }

    public void RewardedAllDone()
    {
        SetTimes();
        SetBalance();
        LogEventOnAppsFlyer(CustomEventNames.rewarded_all_done.ToString());
        // The five ints follow LogRWAndShopEvent's order: seconds in game, played games, days
        // since install, session number and last room.
        CallAndroidRWAndShopFunction(CustomEventNames.rewarded_all_done.ToString(), timeSpentInGame, numberOfPlayedGames, daysSinceInstall, Constants.sessionNumber, lastPlayedRoom);
    }

    public void ShopEnterBtn()
    {
        SetTimes();
        SetBalance();
        LogEventOnAppsFlyer(CustomEventNames.shop_enter_btn.ToString());
        CallAndroidRWAndShopFunction(CustomEventNames.shop_enter_btn.ToString(), timeSpentInGame, numberOfPlayedGames, daysSinceInstall, Constants.sessionNumber,
            lastPlayedRoom);
    }

    void SetBalance()
    {
        coinsBalance = Constants.currentCoinsAmount;
        diamondsBalance = Constants.currentDiamondsAmount;
    }

    /// <summary>
    /// Refreshes the cached counters that several events send, reading the user settings, the local
    /// clock, PlayerPrefs and the time controller.
    /// </summary>
    void SetTimes()
    {
        numberOfPlayedGames = userSettingsSo.GetTotalPlayedGames();
        string hours, minutes;
        // Pads single-digit hours and minutes with a leading zero, so 7:03 gives "07" and "03".
        if (DateTime.Now.Hour < 10)
        {
            hours = "0" + DateTime.Now.Hour.ToString();
        }
        
        else
        {
            hours = DateTime.Now.Hour.ToString();
        }

        if (DateTime.Now.Minute < 10)
        {
            minutes = "0" + DateTime.Now.Minute.ToString();
        }

        else
        {
            minutes = DateTime.Now.Minute.ToString();
        }
        localTimeOfPurchase = hours + minutes;
        // FirstEntryLocalTime is written by CustomTimeController only after a successful time
        // fetch. Until then the default is the current time, so daysSinceInstall comes out as 0. A
        // stored value that is not an integer makes Convert.ToInt64 throw.
        long firstEntryBinary = Convert.ToInt64(PlayerPrefs.GetString("FirstEntryLocalTime", DateTime.Now.ToBinary().ToString()));
        DateTime firstEntryLocalTime = DateTime.FromBinary(firstEntryBinary);

        TimeSpan timeSpan = DateTime.Now.Subtract(firstEntryLocalTime);
        // The cast truncates, so 1.9 elapsed days is reported as 1.
        daysSinceInstall = (int) timeSpan.TotalDays;
        // Requires CustomTimeController.instance to exist; its play-time seconds are truncated to
        // an int.
        timeSpentInGame = (int)CustomTimeController.instance.GetTimeInGame();
    }


    public void EnteredRoom(int index)
    {
        // Turns a zero-based index into a one-based room number, so index 2 is stored as 3.
        lastPlayedRoom = index + 1;
    }

    public void DialogShown()
    {
        numberOfShownDialogs++;
    }

    public void StartedPurchase(string eventName)
    {
        SetTimes();
        SetBalance();
        // Argument order must match LogPurchaseEvent: diamonds, coins, seconds in game, dialogs
        // shown, days since install, last room, HHmm string, session number and played games.
        CallAndroidPurchaseFunction(eventName, diamondsBalance, coinsBalance, timeSpentInGame, numberOfShownDialogs,daysSinceInstall, lastPlayedRoom, localTimeOfPurchase, Constants.sessionNumber, numberOfPlayedGames);
    }

    public void PurchaseConfirmationDialog(string eventName)
    {
        // Does not refresh the counters. It sends whatever the last SetTimes and SetBalance call
        // cached, or zeros and a null time string if neither has run.
        CallAndroidPurchaseFunction(eventName, diamondsBalance, coinsBalance, timeSpentInGame, numberOfShownDialogs, daysSinceInstall, lastPlayedRoom, localTimeOfPurchase, Constants.sessionNumber, numberOfPlayedGames);
    }

    public void PurchaseSuccesfull(string eventName)
    {
        CallAndroidPurchaseFunction(eventName, diamondsBalance, coinsBalance, timeSpentInGame, numberOfShownDialogs, daysSinceInstall, lastPlayedRoom, localTimeOfPurchase, Constants.sessionNumber, numberOfPlayedGames);
    }

    private void CallAndroidRWAndShopFunction(string eventName, int parametar1, int parametar2, int parametar3, int parametar4,int parametar5)
    {
        // Each call creates and disposes its own Java class and activity wrappers through the
        // using blocks, so no JNI reference outlives the call.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                // AndroidJavaObject.Call works out the Java signature from the boxed argument
                // types, so the Java method must take a String followed by five ints.
                jo.Call("LogRWAndShopEvent", new object[] { eventName, parametar1, parametar2, parametar3, parametar4, parametar5});
            }
        }
    }

    private void CallAndroidEnterFunction(string eventName, int parametar1, int parametar2, int parametar3, int parametar4)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("LogEnterEvent", new object[] { eventName, parametar1, parametar2, parametar3, parametar4 });
            }
        }
    }

    private void CallAndroidPurchaseFunction(string eventName, int parametar1, int parametar2, int parametar3, int parametar4, int parametar5, int parametar6, string parametar7,int sessionParam, int gamesParam)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call("LogPurchaseEvent", new object[] { eventName, parametar1, parametar2, parametar3, parametar4, parametar5 , parametar6, parametar7, sessionParam, gamesParam});
            }
        }
    }
    
    private void CallAndroidFunction(string funcName, string parametar)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(funcName, new object[] { parametar });
            }
        }
    }

    private void CallAndroidFunction(string funcName, string parametar, string parametar2)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(funcName, new object[] { parametar, parametar2 });
            }
        }
    }

    /// <summary>
    /// Differs from the two-string overload only in the int type of the second argument, which
    /// changes the Java signature that Call looks up.
    /// </summary>
    private void CallAndroidFunction(string funcName, string parametar, int parametar2)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(funcName, new object[] { parametar, parametar2 });
            }
        }
    }

    private void CallAndroidFunction(string funcName,string parametar, string parametar2, int parametar3)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jo.Call(funcName, new object[] { parametar, parametar2, parametar3 });
            }
        }
    }

    public void GameWon(int numberOfWon)
    {
        // Logs only at the exact totals listed. Any other value, such as 2 or 4, matches no case
        // and logs nothing, so callers are expected to pass the running total on every win.
        switch (numberOfWon)
        {
            case 1:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_won_1);
                break;

            case 3:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_won_3);
                break;
            case 5:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_won_5);
                break;
            case 10:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_won_10);
                break;
            case 20:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_won_20);
                break;
            case 30:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_won_30);
                break;
            case 40:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_won_40);
                break;
            case 50:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_won_50);
                break;
            case 80:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_won_80);
                break;
            case 100:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_won_100);
                break;
        }
    }

    public void GamePlayed(int numberOfPlayed)
    {
        // Works the same way as GameWon, keyed on the running count of games played.
        switch (numberOfPlayed)
        {
            case 1:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_played_1);
                break;

            case 3:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_played_3);
                break;
            case 5:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_played_5);
                break;
            case 10:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_played_10);
                break;
            case 20:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_played_20);
                break;
            case 30:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_played_30);
                break;
            case 40:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_played_40);
                break;
            case 50:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_played_50);
                break;
            case 80:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_played_80);
                break;
            case 100:
                LogCustomEventWithAppsFlyer(CustomEventNames.games_played_100);
                break;
        }
    }

}

/*
 * Runs a repeating coin bonus that becomes collectible hoursFromBonus hours after the last
 * collection, shown on two mirrored sets of UI objects. The next-available time is kept in
 * PlayerPrefs under prefsKey as a DateTime binary string. A one-second CheckBonus timer switches
 * between a countdown and the collect button and publishes the state in the static
 * fourHoursBonusCollectActive. Network time from CustomTimeController starts the timer, and a
 * disconnect hides the bonus and stops it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class HoursBonusController : MonoBehaviour
{
    public GameObject bonusObject;
    public GameObject collectObject;
    public GameObject timeObject;
    public Text timeRemainingText;

    public GameObject bonusObjectCoins;
    public GameObject collectObjectCoins;
    public GameObject timeObjectCoins;
    public Text timeRemainingTextCoins;

    private DateTime bonusCollectionTime;

    public int hoursFromBonus = 4;
    public string prefsKey = "FourHoursCollectionTime";

    public Text bonusAmountText;

    /// <summary>
    /// Static, so every instance shares it and other code can read it without a reference.
    /// CheckBonus and CollectBonus keep it current.
    /// </summary>
    public static bool fourHoursBonusCollectActive = false;

    private bool listenersSet;

    private void OnEnable()
    {
        bonusAmountText.text = PricesController.instance.GetFourHoursReward().ToString();

        // Registers only when the time controller exists and listeners are not yet in place;
        // otherwise one retry runs after two seconds.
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

    private DateTime GetCurrentTime()
    {
        DateTime currentTime = CustomTimeController.instance.GetCurrentTime();
        return currentTime;
    }

    /// <summary>
    /// Pays the reward and pushes the next-available time hoursFromBonus hours ahead. CheckBonus
    /// switches to the countdown on its next tick.
    /// </summary>
    public void CollectBonus()
    {
        fourHoursBonusCollectActive = false;
        int reward = PricesController.instance.GetFourHoursReward();
        CurrencyController.instance.IncreaseNumberOfCoins(reward);
        Debug.Log("bonus collected");
        PlayerPrefs.SetString(prefsKey, GetCurrentTime().AddHours(hoursFromBonus).ToBinary().ToString());
        bonusCollectionTime = GetCurrentTime().AddHours(hoursFromBonus);
    }

    void OnDisable()
    {
        // Removed and cleared here, so re-enabling the component registers the listeners again.
        listenersSet = false;
        if (CustomTimeController.instance != null)
        {
            CustomTimeController.instance.TimeFetchedFromInternet.RemoveListener(TimeFetchedFromInternet);
            CustomTimeController.instance.ConnectedToInternet.RemoveListener(ConnectedToInternet);
            CustomTimeController.instance.DisconnectedFromInternet.RemoveListener(DisconnectedFromInternet);
        }
        CancelInvoke("CheckBonus");
    }

    void CheckTimeAndTurnBonusOn()
    {
        if (PlayerPrefs.HasKey(prefsKey))
        {
            long collectionTimeBinary = Convert.ToInt64(PlayerPrefs.GetString(prefsKey, GetCurrentTime().AddHours(hoursFromBonus).ToBinary().ToString()));
            bonusCollectionTime = DateTime.FromBinary(collectionTimeBinary);
        }
        else
        {
            // On a first run the stored time is hoursFromBonus hours in the past, so the bonus is
            // collectible straight away.
            PlayerPrefs.SetString(prefsKey, GetCurrentTime().AddHours(-hoursFromBonus).ToBinary().ToString());
            bonusCollectionTime = GetCurrentTime().AddHours(-hoursFromBonus);
        }

        // Starts ticking at once. Later calls come through TimeFetchedFromInternet only while
        // bonusObject is hidden, for instance after DisconnectedFromInternet has cancelled the
        // timer.
        InvokeRepeating("CheckBonus", 0f, 1f);
        bonusObject.SetActive(true);
        bonusObjectCoins.SetActive(true);
    }

    void CheckBonus()
    {
        // Skips the tick while the bonus is not active in the hierarchy, without cancelling the
        // timer.
        if (!bonusObject.activeInHierarchy)
        {
            return;
        }
        // Collectible once the stored time has passed; until then both texts count down.
        if (bonusCollectionTime < GetCurrentTime())
        {
            fourHoursBonusCollectActive = true;
            collectObject.SetActive(true);
            collectObjectCoins.SetActive(true);
            timeObject.SetActive(false);
            timeObjectCoins.SetActive(false);
        }
        else
        {
            fourHoursBonusCollectActive = false;
            collectObject.SetActive(false);
            collectObjectCoins.SetActive(false);
            timeObject.SetActive(true);
            timeObjectCoins.SetActive(true);
            TimeSpan ts = bonusCollectionTime.Subtract(GetCurrentTime());
            SetTimeRemaining((float)ts.TotalSeconds);
        }
    }

    /// <summary>
    /// Rounds up to whole seconds. For example, 14399.3 s becomes 14400 and shows 04:00:00, while
    /// under one hour only minutes and seconds appear, so 1800 s shows 30:00.
    /// </summary>
    void SetTimeRemaining(float seconds)
    {
        int x = Mathf.CeilToInt(seconds);

        int hours = x / 3600;
        int minutes = (x / 60) % 60;
        int final_seconds = x % 60;

        if (hours >= 1)
        {
            string concatTime = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, final_seconds);
            timeRemainingText.text = concatTime;
            timeRemainingTextCoins.text = concatTime;
        }
        else
        {
            string concatTime = string.Format("{0:00}:{1:00}", minutes, final_seconds);

            timeRemainingText.text = concatTime;
            timeRemainingTextCoins.text = concatTime;
        }
    }

    /// <summary>
    /// Acts only while the bonus is hidden, so a repeated fetch does not start a second timer.
    /// </summary>
    private void TimeFetchedFromInternet()
    {
        if (!bonusObject.activeInHierarchy)
        {
            CheckTimeAndTurnBonusOn();
        }
    }

    private void ConnectedToInternet()
    {
    }

    /// <summary>
    /// Hides both views and stops the timer but keeps the stored time, so the countdown resumes
    /// when TimeFetchedFromInternet next fires.
    /// </summary>
    private void DisconnectedFromInternet()
    {
        bonusObject.SetActive(false);
        bonusObjectCoins.SetActive(false);
        CancelInvoke("CheckBonus");
    }
}

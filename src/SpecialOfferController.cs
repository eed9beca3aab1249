/*
 * Runs a time-limited special offer whose state lives in PlayerPrefs as DateTime.ToBinary strings.
 * The start key marks a running 24-hour offer, and the ban key holds the time after which a new
 * offer may begin. Both entry paths lead to CheckSpecialEvent, which compares these keys with the
 * shifted clock from GetCurrentTime and writes the result to the static
 * Constants.specialOfferActive flag that ShopSectionController reads. While an offer runs,
 * IsActiveSetTime seeds a countdown that TimerTick lowers once per second. Expiry or purchase
 * deletes the start key and writes a 48-hour ban.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SpecialOfferController : MonoBehaviour
{
    public static SpecialOfferController instance;

    /// <summary>
    /// Limits the initial check to at most once per enable cycle; OnDisable clears it.
    /// </summary>
    bool listenersSet;

    /// <summary>
    /// Set from the stored start in IsActiveSetTime, then lowered by TimerTick rather than read
    /// again from the clock.
    /// </summary>
    public TimeSpan timeTillEnd;
    TimeSpan secondsTimeSpan;

    string specialOfferStartPrefsKey = "specialOfferStartPrefsKey";
    string specialOfferBanPrefsKey = "specialOfferBanPrefsKey";

    private void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        if (CustomTimeController.instance != null && !listenersSet)
        {
            listenersSet = true;
            // The check runs only when the time controller reports both a connection and internet
            // time; otherwise the flag keeps its previous value.
            if (CustomTimeController.connected && CustomTimeController.timeSetFromInternet )
            {
                CheckSpecialEvent(false);
            }
        }
        else
        { 
            // Only one retry is scheduled; SetListenersLater does not reschedule itself, so a
            // second miss leaves the offer unchecked until the next enable or an outside call.
            Invoke("SetListenersLater", 2f);
        }
    }

    void Update()
    {
    }

    void SetListenersLater()
    {
        if (CustomTimeController.instance != null && !listenersSet)
        {
            listenersSet = true;
            if (CustomTimeController.connected && CustomTimeController.timeSetFromInternet )
            {
                CheckSpecialEvent(false);
            }
        }
    }

    void OnDisable()
    {
        listenersSet = false;
    }

    DateTime GetCurrentTime()
    {
        // Every stored and compared time goes through this 25-hour shift, so stored values only
        // make sense against this same shifted clock.
        DateTime currDate = CustomTimeController.instance.GetCurrentTime().AddHours(25);
        return currDate;
    }

    /// <summary>
    /// Unlike the enable path, this path may start a new offer.
    /// </summary>
    public void CheckSpecialEventFromOutside()
    {
        if (CustomTimeController.connected && CustomTimeController.timeSetFromInternet)
        {
            CheckSpecialEvent(true);
        }
    }

    /// <summary>
    /// With outside false, only an existing offer is re-evaluated and nothing is started; with
    /// outside true, a missing start key leads to the ban check or a fresh start.
    /// </summary>
    void CheckSpecialEvent(bool outside)
    {
        if (!outside)
        {
            if (PlayerPrefs.HasKey(specialOfferStartPrefsKey))
            {
                Debug.Log("startovan je, proveri da li je istekao");
                // provera da li je isteklo vreme zapocinjanja
                long startDateTimeBinary = Convert.ToInt64(PlayerPrefs.GetString(specialOfferStartPrefsKey, GetCurrentTime().ToBinary().ToString()) );
                // The fallback default is reached only if the key is missing, which HasKey has
                // just ruled out; Convert.ToInt64 throws on non-numeric text.
                DateTime startDateTime = DateTime.FromBinary(startDateTimeBinary);

                DateTime endDateTime = startDateTime.AddHours( 24 );

                if (endDateTime < GetCurrentTime())
                { // specijal offer je istekao, upisi vreme kraja specijala + 48 sati
                    Debug.Log("istekao");
                    Constants.specialOfferActive = false;
                    PlayerPrefs.DeleteKey(specialOfferStartPrefsKey);
                    // The ban runs 48 hours from the scheduled end, not from now. For example, an
                    // offer started at T and checked at T+30h is banned until T+72h, so only 42
                    // hours of the ban remain.
                    PlayerPrefs.SetString(specialOfferBanPrefsKey, endDateTime.AddHours( 48 ).ToBinary().ToString());
                }
                else
                { // jos uvek je validan special offer, ostavi aktivnim
                    Debug.Log("jos je aktivan");
                    Constants.specialOfferActive = true;
                    IsActiveSetTime();
                }
            }
            else
            {
                Debug.Log("nikada nije startovao special offer ili je ugasen");
                Constants.specialOfferActive = false;
                return;
            }
        }
        else
        {
            if (PlayerPrefs.HasKey(specialOfferStartPrefsKey))
            {
                Debug.Log("startovan je, proveri da li je istekao 2");
                // provera da li je isteklo vreme zapocinjanja
                long startDateTimeBinary = Convert.ToInt64(PlayerPrefs.GetString(specialOfferStartPrefsKey, GetCurrentTime().ToBinary().ToString()));
                DateTime startDateTime = DateTime.FromBinary(startDateTimeBinary);

                DateTime endDateTime = startDateTime.AddHours(24);

                if (endDateTime < GetCurrentTime())
                { // specijal offer je istekao, upisi vreme kraja specijala + 48 sati
                    Debug.Log("istekao 2");
                    Constants.specialOfferActive = false;
                    PlayerPrefs.DeleteKey(specialOfferStartPrefsKey);
                    PlayerPrefs.SetString(specialOfferBanPrefsKey, endDateTime.AddHours(48).ToBinary().ToString());
                }
                else
                { // jos uvek je validan special offer, ostavi aktivnim
                    Debug.Log("jos je aktivan 2");
                    Constants.specialOfferActive = true;
                    IsActiveSetTime();
                }
            }
            else if (PlayerPrefs.HasKey(specialOfferBanPrefsKey))
            {
                // No offer is running, so the stored ban decides whether a new 24-hour offer may
                // start now.
                long endTimeBanBinary = Convert.ToInt64(PlayerPrefs.GetString(specialOfferBanPrefsKey, GetCurrentTime().ToBinary().ToString()));
                DateTime endTimeBan = DateTime.FromBinary(endTimeBanBinary);
                if (endTimeBan < GetCurrentTime())
                {
                    Debug.Log("isteklo je vreme bana");
                    PlayerPrefs.DeleteKey(specialOfferBanPrefsKey);
                    // The start key must be written before IsActiveSetTime, which reads it back to
                    // compute the countdown.
                    PlayerPrefs.SetString(specialOfferStartPrefsKey, GetCurrentTime().ToBinary().ToString());
                    Constants.specialOfferActive = true;
                    IsActiveSetTime();
                }
                else
                {
                    Debug.Log("nije isteklo vreme bana, ne moze ponovo da se aktivira");
                    Constants.specialOfferActive = false;
                    return;
                }
            }
            else
            {
                // nikada nije bio aktivan, upali ga
                Debug.Log("nikad nije bio aktivan, upali ga");
                // IsActiveSetTime reads this key, so it is written first.
                PlayerPrefs.SetString(specialOfferStartPrefsKey, GetCurrentTime().ToBinary().ToString());
                Constants.specialOfferActive = true;
                IsActiveSetTime();
            }
        }
    }

    void IsActiveSetTime ()
    {
        // set timer to the end of special offer
        long startDateTimeBinary = Convert.ToInt64(PlayerPrefs.GetString(specialOfferStartPrefsKey, GetCurrentTime().ToBinary().ToString()));
        DateTime startDateTime = DateTime.FromBinary(startDateTimeBinary);
        DateTime endDateTime = startDateTime.AddHours(24);

        secondsTimeSpan = TimeSpan.FromSeconds(1);
        // For example, a start stored 23 hours ago gives one hour; the tick at time zero fires at
        // once and leaves 59:59.
        timeTillEnd = endDateTime.Subtract(GetCurrentTime());

        // Cancelling first keeps repeated calls from stacking timers that would each subtract a
        // second.
        CancelInvoke( "TimerTick" );
        InvokeRepeating( "TimerTick", 0f, 1f );
    }

    void TimerTick ()
    {
        timeTillEnd = timeTillEnd.Subtract(secondsTimeSpan);
        Debug.Log("timeTillEnd: " + timeTillEnd);
        // if special offer is over
        if (timeTillEnd.TotalSeconds <= 0)
        {
            CancelInvoke("TimerTick");
            Debug.Log("istekao 2");
            Constants.specialOfferActive = false;
            PlayerPrefs.DeleteKey(specialOfferStartPrefsKey);
            // Here the ban runs 48 hours from when the countdown reaches zero, not from the stored
            // end.
            PlayerPrefs.SetString(specialOfferBanPrefsKey, GetCurrentTime().AddHours(48).ToBinary().ToString());
        }
    }

    public void SpecialOfferPurchased ()
    {
        // Stopping the countdown keeps a later tick from repeating the expiry bookkeeping over
        // this ban.
        CancelInvoke("TimerTick");

        Debug.Log("SpecialOfferPurchased");
        Constants.specialOfferActive = false;
        PlayerPrefs.DeleteKey(specialOfferStartPrefsKey);
        // A purchase ends the offer immediately and blocks a new one for 48 hours on the shifted
        // clock.
        PlayerPrefs.SetString(specialOfferBanPrefsKey, GetCurrentTime().AddHours(48).ToBinary().ToString());
    }
}

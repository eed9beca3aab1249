/*
 * Checks whether the date from CustomTimeController falls inside the yearly window set in a
 * SpecialEventsSO, and checks again each time network time is fetched. Inside the window it only
 * writes a log line; outside it, it returns.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NewYearBonusController : MonoBehaviour
{
    public SpecialEventsSO eventToCheck;

    // Start is called before the first frame update
    void Start()
    {
        // Registered once in Start. The connect and disconnect handlers do nothing.
        CustomTimeController.instance.TimeFetchedFromInternet.AddListener(TimeFetchedFromInternet);
        CustomTimeController.instance.ConnectedToInternet.AddListener(ConnectedToInternet);
        CustomTimeController.instance.DisconnectedFromInternet.AddListener(DisconnectedFromInternet);

        if (CustomTimeController.connected && CustomTimeController.timeSetFromInternet)
        {
            CheckTimeAndTurnBonusOn();
        }
    }

    void CheckTimeAndTurnBonusOn()
    {
        DateTime currentTimeLocal = GetCurrentTime();
        // Both bounds are built in the current year from month and day alone. For example, 25 to
        // 31 December gives a window from 25 December up to 1 January of the next year.
        DateTime eventStartingTime = new DateTime(currentTimeLocal.Year, eventToCheck.startingMonth, eventToCheck.startingDay);
        DateTime eventEndingTime = new DateTime(currentTimeLocal.Year, eventToCheck.endingMonth, eventToCheck.endingDay).AddDays(1);

        // Strict comparisons exclude the exact midnight at which the window starts; the window ends
        // at the midnight after the ending day.
        if (currentTimeLocal > eventStartingTime && currentTimeLocal < eventEndingTime)
        {
            Debug.Log("moze bonus na datum");
        }
        else
        {
            return;
        }
    }

    private DateTime GetCurrentTime()
    {
        DateTime currentTime = CustomTimeController.instance.GetCurrentTime();
        return currentTime;
    }

    private void TimeFetchedFromInternet()
    {
        CheckTimeAndTurnBonusOn();
    }

    private void ConnectedToInternet()
    {
    }

    private void DisconnectedFromInternet()
    {
    }
}

/*
 * Shows a row of daily reward slots for the day number read from DailyRewardController and records
 * each collection in PlayerPrefs. Start picks each slot's look from that day and the stored keys,
 * CollectDayRewardClicked marks the current day, and CollectAllClicked clears every day key after
 * a full cycle.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusRetentionDialog : MonoBehaviour {

    bool collectDay = false;

    public GameObject[] activeDays;
    public GameObject[] inactiveDays;
    public GameObject[] collectedDays;
    public GameObject[] futureDays;
    public GameObject collectButton;

    int activeDay;
    /// <summary>
    /// Day keys are this prefix plus a zero-based index, so day 3 is stored under the prefix
    /// followed by 2.
    /// </summary>
    private string prefsKeyForDays = "IsDailyCollectedOnDay";
    private string prefsKeyDay = "dailyBonusLastDayCollected";

    private void Start()
    {
        activeDay = DailyRewardController.activeDay;
        Debug.Log("DailyShown: " + activeDay);
        // A day above 6 ends the cycle: every slot shows collected or inactive and the collect-all
        // button appears. All arrays are indexed up to inactiveDays.Length, so each must be at
        // least that long.
        if (activeDay > 6)
        {
            collectDay = true;
            for (int i = 0; i < inactiveDays.Length; i++)
            {
                activeDays[i].SetActive(false);
                if (PlayerPrefs.HasKey(prefsKeyForDays + i.ToString()))
                {
                    collectedDays[i].SetActive(true);
                }
                else
                {
                    inactiveDays[i].SetActive(true);
                }
            }
            collectButton.SetActive(true);
        }
        else
        {
            for (int i = 0; i < inactiveDays.Length; i++)
            {
                // Days are 1-based: with activeDay 3, slot 2 is active, slots 3 and up show as
                // future, and slots 0 and 1 depend on their keys.
                if (i + 1 == activeDay)
                {
                    activeDays[i].SetActive(true);
                    inactiveDays[i].SetActive(false);
                }
                else if (i + 1 > activeDay)
                {
                    futureDays[i].SetActive(true);
                }
                else
                {
                    activeDays[i].SetActive(false);
                    if (PlayerPrefs.HasKey(prefsKeyForDays + i.ToString()))
                    {
                        collectedDays[i].SetActive(true);
                    }
                    else
                    {
                        inactiveDays[i].SetActive(true);
                    }
                }
            }
        }
    }

    public void CollectDayRewardClicked()
    {
        Debug.Log("collected reward for active day: " + activeDay);
        PlayerPrefs.SetString(prefsKeyForDays + (activeDay - 1).ToString(), "collected");
        PlayerPrefs.SetInt(prefsKeyDay, activeDay);
        // activeDay must be 1 or more here, or the index falls below zero.
        activeDays[activeDay - 1].SetActive(false);
        collectedDays[activeDay - 1].SetActive(true);
        DailyRewardController.instance.DayAddedToBank(activeDay);
    }

    public void CollectAllClicked()
    {
        for (int i = 0; i < inactiveDays.Length; i++)
        {
            PlayerPrefs.DeleteKey(prefsKeyForDays + i.ToString());
        }
        DailyRewardController.instance.RewardCollected();
        collectButton.SetActive(false);
    }
}

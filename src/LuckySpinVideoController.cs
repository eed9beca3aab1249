using System;
using UnityEngine;

/// <summary>
/// Gives one free lucky spin a day. LuckySpinFreeTime holds the time the last free spin was used;
/// the next one is due a day later (NotificationManager schedules its reminder from the same key).
/// A spin paid by a video is never the free one.
/// </summary>
public class LuckySpinVideoController : MonoBehaviour
{
    public static LuckySpinVideoController instance;

    /// <summary>
    /// True while a free spin waits. SpinTheWheel uses it up when that spin is collected.
    /// </summary>
    public static bool isFreeSpin = false;

    /// <summary>
    /// Set by SpinTheWheel when a spin paid by a video has been collected.
    /// </summary>
    public static bool didWatchVideo = false;

    public string prefsKeyLuckySpin = "LuckySpinFreeTime";

    private bool freeSpinGiven;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        InvokeRepeating("CheckFreeSpin", 0f, 1f);
    }

    private DateTime GetCurrentTime()
    {
        DateTime currentTime = CustomTimeController.instance.GetCurrentTime();
        return currentTime;
    }

    void CheckFreeSpin()
    {
        if (CustomTimeController.instance == null || !CustomTimeController.timeSetFromInternet)
        {
            return;
        }

        if (freeSpinGiven && !isFreeSpin)
        {
            freeSpinGiven = false;
            Debug.Log("free spin used");
            PlayerPrefs.SetString(prefsKeyLuckySpin, GetCurrentTime().ToBinary().ToString());
        }

        if (!isFreeSpin && !SpinTheWheel.spinScreenActive && FreeSpinDue())
        {
            isFreeSpin = true;
            freeSpinGiven = true;
        }
    }

    bool FreeSpinDue()
    {
        if (!PlayerPrefs.HasKey(prefsKeyLuckySpin))
        {
            return true;
        }
        DateTime lastFreeSpin = DateTime.FromBinary(Convert.ToInt64(PlayerPrefs.GetString(prefsKeyLuckySpin)));
        return lastFreeSpin.AddDays(1) <= GetCurrentTime();
    }

    /// <summary>
    /// The spin that follows is paid by the video, so it does not use up the free spin.
    /// </summary>
    public void VideoWatchedForSpin()
    {
        Debug.Log("VideoWatchedForSpin");
        isFreeSpin = false;
        freeSpinGiven = false;
    }
}

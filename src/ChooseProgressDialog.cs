/*
 * Shows two progress snapshots, local and cloud, side by side so the user can keep one.
 * SetSettings fills each ChooseProgressSettingns panel with coins, diamonds, level and XP. The two
 * time labels show how long ago each side last logged in, once SetTimes and then SetCurrentTime
 * have run. A pick is passed to PlayFabCustomController, and its login-finished event closes the
 * dialog and hands control to MainSceneFlowControll. The static instance points to the last dialog
 * woken.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ChooseProgressDialog : MonoBehaviour
{
    public static ChooseProgressDialog instance;
    /// <summary>
    /// Until SetTimes runs, both fields hold default(DateTime), so SetCurrentTime has to come after
    /// SetTimes.
    /// </summary>
    DateTime lastLoginTimeGuest;
    DateTime lastLoginTimeCloud;
    public Text lastLocalTimeText;
    public Text lascloudTimeText;
    public ChooseProgressSettingns localChooseProgressSettingns;
    public ChooseProgressSettingns cloudChooseProgressSettingns;
    /// <summary>
    /// Keeps only the first choice made while the dialog is open; OnEnable clears it, so a reopened
    /// dialog accepts a new pick.
    /// </summary>
    bool chosenProgress = false;
    private void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // The listener is added before CompareDialogOpen, so any finish event raised from that
        // call already reaches this dialog; OnDisable removes it again.
        PlayFabCustomController.instance.logInProcessFinishedEvent.AddListener(LogInProcessFinished);
        chosenProgress = false;
        PlayFabCustomController.instance.CompareDialogOpen();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Constants.nativeFullscreenShown == false)
            {
                CloseDialog();
            }
        }
    }

    public void SetSettings(UserSettingsSO currentSettings, int currentCoins, int currentDiamonds, UserSettingsSO newSettings, int newCoins, int newDiamonds)
    {
        localChooseProgressSettingns.SetCurrentState(currentCoins, currentDiamonds, currentSettings.GetPlayerLevel(), currentSettings.GetPlayerXP());
        cloudChooseProgressSettingns.SetCurrentState(newCoins, newDiamonds, newSettings.GetPlayerLevel(), newSettings.GetPlayerXP());
    }

    public void SetTimes(DateTime guestTime, DateTime cloudTime)
    {

        Debug.Log("ChooseProgressDialog SetTimes");
        lastLoginTimeGuest = guestTime;
        lastLoginTimeCloud = cloudTime;
    }
    public void SetCurrentTime(DateTime currenTime)
    {
        Debug.Log("ChooseProgressDialog SetCurrentTime");
        TimeSpan guestSpan = currenTime.Subtract(lastLoginTimeGuest);
        TimeSpan cloudSpan = currenTime.Subtract(lastLoginTimeCloud);

        Debug.Log("local diff: " + guestSpan.TotalSeconds);
        Debug.Log("cloud diff: " + cloudSpan.TotalSeconds);

        SetLocalText((int)guestSpan.TotalSeconds);
        SetCloudText((int)cloudSpan.TotalSeconds);
    }

    void SetLocalText(int seconds)
    {
        // A negative span, as when the current time is earlier than the stored login, is clamped
        // so the label reads 0s.
        if (seconds < 0)
        {
            seconds = 0;
        }
        string baseString = lastLocalTimeText.text;
        string concrete;
        int minitues = seconds / 60;
        int hours = seconds / 3600;
        int days = seconds / 86400;

        // Uses the largest unit that still fits, in truncated whole numbers: 4000 seconds gives 66
        // minutes, which is not under 60, so it falls to hours, 1 is under 24, and the label
        // becomes 1h.
        if (seconds < 60)
        {
            concrete = seconds.ToString() + "s";
        }
        else
        if (minitues < 60)
        {
            concrete = minitues.ToString() + "m";
        }
        else
        if (hours < 24)
        {
            concrete = hours.ToString() + "h";
        }
        else
        {
            concrete = days.ToString() + "d";
        }

        // The label's own text serves as the template; once "#*#" has been replaced it is gone, so
        // later calls leave the label unchanged.
        lastLocalTimeText.text = baseString.Replace("#*#", concrete);

    }

    void SetCloudText(int seconds)
    {
        if (seconds < 0)
        {
            seconds = 0;
        }
        string baseString = lascloudTimeText.text;
        string concrete;
        int minitues = seconds / 60;
        int hours = seconds / 3600;
        int days = seconds / 86400;

        if (seconds < 60)
        {
            concrete = seconds.ToString() + "s";
        }
        else
        if (minitues < 60)
        {
            concrete = minitues.ToString() + "m";
        }
        else
        if (hours < 24)
        {
            concrete = hours.ToString() + "h";
        }
        else
        {
            concrete = days.ToString() + "d";
        }

        lascloudTimeText.text = baseString.Replace("#*#", concrete);

    }

    public void LogInProcessFinished()
    {
        // SendMessage reaches every component on the grandparent object that has a CloseDialog
        // method; here the dialog closes before DidFinishLogIn runs.
        transform.parent.parent.SendMessage("CloseDialog");
        MainSceneFlowControll.instance.DidFinishLogIn();
    }

    void OnDisable()
    {

        PlayFabCustomController.instance.logInProcessFinishedEvent.RemoveListener(LogInProcessFinished);
    }

    /// <summary>
    /// Passes false here, while ChooseAccountSettings passes true; the shared latch lets only one
    /// of the two through.
    /// </summary>
    public void ChooseLocalSettings()
    {
        if (chosenProgress == true)
        {
            return;
        }
        chosenProgress = true;
        PlayFabCustomController.instance.UserPickedSettings(false);
    }

    public void ChooseAccountSettings()
    {
        if (chosenProgress == true)
        {
            return;
        }
        chosenProgress = true;
        PlayFabCustomController.instance.UserPickedSettings(true);
    }

    public void CloseDialog()
    {
    }
}

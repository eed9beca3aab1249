/*
 * Runs the first login screen. A splash shows while the screen is enabled, Start logs impression
 * events once per instance, and one account button plus the guest button are revealed. The account
 * button goes to the login call for the installed app, or to the login options dialog, and the
 * guest button logs in by device ID. Results come back as PlayFabCustomController events, which
 * close the dialog on success or clear the in-progress flag on error. The static logInDialogActive
 * flag is true only while an instance is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogInLoaderDialog : MonoBehaviour
{
    bool isLogInInProgress = false;
    public static bool logInDialogActive = false;
    public GameObject[] iconsForButton;
    public GameObject guestButton;
    int activeLogIn;
    public GameObject splash;
    void Start()
    {
        // Only the key's presence matters and its stored value is never read, so the first Start
        // on a device logs both impression events and every later one logs only play_screen_imp.
        if(PlayerPrefs.HasKey("LogInLoaderDialogShown"))
        {
            LogCustomEvent(CustomEventNames.play_screen_imp);
        }
        else
        {
            PlayerPrefs.SetString("LogInLoaderDialogShown", "aaa");
            LogCustomEvent(CustomEventNames.play_screen_imp);
            LogCustomEvent(CustomEventNames.play_screen_first_imp);
        }
        CheckButtons();
    }

    private void ReturnedCurrencyStateFromPlayfab()
    {
    }

    private void LogInProcessError()
    {
        this.isLogInInProgress = false;
    }

    public void LogCustomEvent(CustomEventNames eventName)
    {
        // When no events controller exists, events are dropped without error.
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }

    void CheckButtons()
    {
        // Icons are only switched on here; icons that are not chosen keep whatever active state
        // the scene gave them.
        if (CheckExternalApps.instance != null)
        {
            if (CheckExternalApps.instance.ifAppInstalled(CheckExternalApps.appList.VK))
            {
                iconsForButton[0].SetActive(true);
                activeLogIn = 0;
            }
            else
            if (CheckExternalApps.instance.ifAppInstalled(CheckExternalApps.appList.Facebook))
            {
                iconsForButton[1].SetActive(true);
                activeLogIn = 1;
            }
            else
            {
                iconsForButton[2].SetActive(true);
                activeLogIn = 2;
            }
        }
        else
        {
            // Random.Range(0, 3) gives 0, 1 or 2, matching the three icon slots.
            activeLogIn = Random.Range(0, 3);
            iconsForButton[activeLogIn].SetActive(true);
        }

        guestButton.SetActive(true);
    }

    /// <summary>
    /// OnEnable runs before Start, so the splash appears before the buttons are set up.
    /// </summary>
    private void OnEnable()
    {
        splash.SetActive(true);
        logInDialogActive = true;
        PlayFabCustomController.instance.logInProcessFinishedEvent.AddListener(LogInProcessFinished);
        PlayFabCustomController.instance.returnedCurrencyStateFromPlayfab.AddListener(ReturnedCurrencyStateFromPlayfab);
        PlayFabCustomController.instance.logInProcessErrorEvent.AddListener(LogInProcessError);
    }

    private void OnDisable()
    {
        // Clearing the flag here lets a reopened screen accept presses again even if a request
        // never reported back.
        this.isLogInInProgress = false;
        logInDialogActive = false;
        splash.SetActive(false);
        PlayFabCustomController.instance.logInProcessFinishedEvent.RemoveListener(LogInProcessFinished);
        PlayFabCustomController.instance.returnedCurrencyStateFromPlayfab.RemoveListener(ReturnedCurrencyStateFromPlayfab);
        PlayFabCustomController.instance.logInProcessErrorEvent.RemoveListener(LogInProcessError);
    }
    public void LogInWithAccount()
    {
        if (this.isLogInInProgress == true)
        {
            Debug.Log("Repeated calls rejected");
            return;
        }
        this.isLogInInProgress = true;
        // play_btn_all goes through the controller's second logging method, and then play_btn and
        // one event for the chosen option follow through LogCustomEvent.
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEventWithAppsFlyer(CustomEventNames.play_btn_all);
        }
        LogCustomEvent(CustomEventNames.play_btn);
        if (activeLogIn == 0)
        {
            LogCustomEvent(CustomEventNames.play_vk_btn);
            PlayFabCustomController.instance.CallVKLogin();
        }
        else
        if(activeLogIn == 1)
        {
            LogCustomEvent(CustomEventNames.play_fb_btn);
            PlayFabCustomController.instance.CallFBLogin();
        }
        else
        {
            LogCustomEvent(CustomEventNames.play_email_btn);
            MainSceneFlowControll.instance.ShowLogInOptionsDialog();
        }
    }

    public void LogInProcessFinished()
    {
        MainSceneFlowControll.instance.DidFinishLogIn();
        // After DidFinishLogIn, SendMessage asks the object two levels up to close, so that parent
        // chain must exist.
        transform.parent.parent.SendMessage("CloseDialog");
    }

    public void LogInAsGuest()
    {
        if (this.isLogInInProgress == true)
        {
            Debug.Log("Repeated calls rejected");
            return;
        }
        this.isLogInInProgress = true;
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEventWithAppsFlyer(CustomEventNames.play_btn_all);
        }
        LogCustomEvent(CustomEventNames.play_guest);
        Debug.Log("LogInAsGuest");
        PlayFabCustomController.instance.LogInWithAndroidID();
    }
}

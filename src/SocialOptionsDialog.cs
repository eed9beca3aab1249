/*
 * Lists the ways to connect an account: VK, FB and guest logins through PlayFabCustomController,
 * or the email sign-in and sign-up forms. When an events controller exists, each choice logs an
 * analytics event first. The static openedFromSettings flag decides whether closing returns to
 * settings or to the login dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialOptionsDialog : MonoBehaviour
{
    bool isLogInInProgress = false;
    public static bool openedFromSettings = false;
    // Start is called before the first frame update
     void Start()
    {
        
    }

    public void LogCustomEvent(CustomEventNames eventName)
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }

    private void OnEnable()
    {
        LogCustomEvent(CustomEventNames.play_connect_dijalog);
        // Only a finish or error event from the controller ends a social or guest attempt;
        // OnDisable removes both listeners and clears the in-progress flag.
        PlayFabCustomController.instance.logInProcessFinishedEvent.AddListener(LogInProcessFinished);
        PlayFabCustomController.instance.logInProcessErrorEvent.AddListener(LogInProcessError);
    }

    private void LogInProcessError()
    {
        this.isLogInInProgress = false;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Constants.nativeFullscreenShown == false)
            {
                CloseButtonClicked();
            }
        }
    }


    private void OnDisable()
    {
        this.isLogInInProgress = false;
        PlayFabCustomController.instance.logInProcessFinishedEvent.RemoveListener(LogInProcessFinished);
        PlayFabCustomController.instance.logInProcessErrorEvent.RemoveListener(LogInProcessError);
    }

    public void LogInWithVK()
    {
        // The three login buttons share one flag, so a second press of any of them is ignored
        // until an error or a disable.
        if (this.isLogInInProgress == true)
        {
            Debug.Log("Repeated calls rejected");
            return;
        }
        this.isLogInInProgress = true;
        LogCustomEvent(CustomEventNames.play_connect_signin_vk);
        PlayFabCustomController.instance.CallVKLogin();
    }

    public void LogInWithFB()
    {
        if (this.isLogInInProgress == true)
        {
            Debug.Log("Repeated calls rejected");
            return;
        }
        this.isLogInInProgress = true;
        LogCustomEvent(CustomEventNames.play_connect_signin_fb);
        PlayFabCustomController.instance.CallFBLogin();
    }

    public void LogInAsGuest()
    {
        if (this.isLogInInProgress == true)
        {
            Debug.Log("Repeated calls rejected");
            return;
        }
        this.isLogInInProgress = true;
        PlayFabCustomController.instance.LogInWithAndroidID();
    }

    /// <summary>
    /// The navigation buttons skip the flag because they only switch dialogs.
    /// </summary>
    public void LogInEmail()
    {
        LogCustomEvent(CustomEventNames.play_connect_have_account);
        MainSceneFlowControll.instance.ShowSignInFormDialog();
    }

    public void SignUpEmail()
    {
        LogCustomEvent(CustomEventNames.play_connect_register_email);
        MainSceneFlowControll.instance.ShowSignUpFormDialog();
    }

    public void LogInProcessFinished()
    {
        Debug.Log("LogInProcessFinished");
        MainSceneFlowControll.instance.DidFinishLogIn();
        transform.parent.parent.SendMessage("CloseDialog");
    }

    public void CloseButtonClicked()
    {
        // The flag is cleared before leaving, so the next opening defaults to the login dialog;
        // the main screen is shown first, then the settings dialog.
        if(openedFromSettings == true)
        {
            openedFromSettings = false;
            MainSceneFlowControll.instance.ShowMainScreen();
            MainSceneFlowControll.instance.ShowSettingsDialog();
        }
        else
        {
            MainSceneFlowControll.instance.ShowLogInDialog();
        }
    }
}

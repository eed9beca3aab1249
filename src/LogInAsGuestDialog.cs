/*
 * Offers a guest login next to one account login whose icon and warning wording depend on which
 * external app is installed. On enable it subscribes to PlayFabCustomController's finish, error
 * and currency events and chooses the account option. OnDisable unsubscribes and clears the
 * in-progress flag. Both buttons share that flag, so only one login request goes out until an
 * error or a disable resets it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogInAsGuestDialog : MonoBehaviour
{
    bool isLogInInProgress = false;
    public GameObject[] iconsForButton;
    public int activeLogIn;
    public Text warningText;
    public Text[] accountTypeTexts;
    private void OnEnable()
    {
        PlayFabCustomController.instance.logInProcessFinishedEvent.AddListener(LogInProcessFinished2);
        PlayFabCustomController.instance.returnedCurrencyStateFromPlayfab.AddListener(ReturnedCurrencyStateFromPlayfab);
        PlayFabCustomController.instance.logInProcessErrorEvent.AddListener(LogInProcessError);
        CheckButtons();
    }
    private void LogInProcessError()
    {
        this.isLogInInProgress = false;
    }
    private void ReturnedCurrencyStateFromPlayfab()
    {
        Debug.Log("ReturnedCurrencyStateFromPlayfab OVDE!!!!!!!!");
    }
    private void OnDisable()
    {
        this.isLogInInProgress = false;
        Debug.Log("OnDisable OVDE!!!!");
        PlayFabCustomController.instance.logInProcessFinishedEvent.RemoveListener(LogInProcessFinished2);
        PlayFabCustomController.instance.logInProcessErrorEvent.RemoveListener(LogInProcessError);
        PlayFabCustomController.instance.returnedCurrencyStateFromPlayfab.RemoveListener(ReturnedCurrencyStateFromPlayfab);
    }

    void CheckButtons()
    {
        // Every icon is hidden first, so exactly one shows afterwards; iconsForButton and
        // accountTypeTexts need at least three entries.
        for (int i = 0; i < iconsForButton.Length; i++)
        {
            iconsForButton[i].SetActive(false);
        }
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
            // Without the app checker the option is chosen at random; the int overload of
            // Random.Range excludes 3, so it gives 0, 1 or 2.
            activeLogIn = Random.Range(0, 3);
            iconsForButton[activeLogIn].SetActive(true);
        }
        SetTextWarningText();
    }

    void SetTextWarningText()
    {
        // Replace works on the label's current text, so once the placeholder has been filled, a
        // later enable keeps the first name even if the option has changed.
        warningText.text = warningText.text.Replace("{{Facebook}}", accountTypeTexts[activeLogIn].text);
    }

    public void LogInWithFB()
    {
        if (this.isLogInInProgress == true)
        {
            Debug.Log("Repeated calls rejected");
            return;
        }
        this.isLogInInProgress = true;

        if (activeLogIn == 0)
        {
            PlayFabCustomController.instance.CallVKLogin();
        }
        else
        if (activeLogIn == 1)
        {
            PlayFabCustomController.instance.CallFBLogin();
        }
        else
        {
            // Option 2 makes no login call and opens the login options dialog instead.
            MainSceneFlowControll.instance.ShowLogInOptionsDialog();
        }
    }

    public void LogInProcessFinished()
    {
        Debug.Log("LogInProcessFinished ovde!!!!!!!");
        MainSceneFlowControll.instance.DidFinishLogIn();
        transform.parent.parent.SendMessage("CloseDialog");
    }

    /// <summary>
    /// This is the method registered on the finish event; both it and LogInProcessFinished finish
    /// login before they close the dialog.
    /// </summary>
    public void LogInProcessFinished2()
    {
        Debug.Log("LogInProcessFinished ovde!!!!!!!");
        MainSceneFlowControll.instance.DidFinishLogIn();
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

        // An existing PlayFab session skips the device-ID login and finishes right away.
        if(PlayFabCustomController.instance.isLogOnPlayfab == true)
        {
            LogInProcessFinished();
        }
        else
        {
            PlayFabCustomController.instance.LogInWithAndroidID();
        }
    }
}

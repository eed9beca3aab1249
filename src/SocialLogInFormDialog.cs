/*
 * Runs the email login form and its alternatives. Email attempts go through
 * EmailPlayFabController, and the social and guest buttons go through PlayFabCustomController.
 * Success from either one ends in LogInProcessFinished, which finishes login and closes the
 * dialog. The isLogInInProgress flag blocks repeat presses of any login button until an error from
 * either controller, or OnDisable, clears it. Email errors are mapped to one errorTexts entry plus
 * red marks on the mail field, the password field or both.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;

public class SocialLogInFormDialog : MonoBehaviour
{
    public static SocialLogInFormDialog instance;
    public InputField mailField;
    public InputField passwordField;
    public InputFieldMarksController mailMarks;
    public InputFieldMarksController passwordMarks;
    public Animator errorAnimator;
    public List<GameObject> errorTexts;
    bool isLogInInProgress = false;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        // Both controllers' success events point to the same handler, and OnDisable removes every
        // listener added here.
        EmailPlayFabController.instance.emailLogInError.AddListener(EmailLogInError);
        EmailPlayFabController.instance.emailLogInPassed.AddListener(LogInProcessFinished);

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
            // Escape goes back to the options dialog unless a native fullscreen view is showing.
            if (Constants.nativeFullscreenShown == false)
            {
                BackButtonClicked();
            }
        }
    }

    private void LogInProcessFinished()
    {
        Debug.Log("LogInProcessFinished:");
        MainSceneFlowControll.instance.DidFinishLogIn();
        transform.parent.parent.SendMessage("CloseDialog");
    }

    private void EmailLogInError(int errorCode)
    {
        this.isLogInInProgress = false;
        Debug.Log("EmailLogInError: " + errorCode);
        // AccountNotFound shows text 2 and marks only the mail field; InvalidEmailOrPassword shows
        // text 3, and any other code shows text 4, both marking both fields.
        if (errorCode == (int)PlayFabErrorCode.AccountNotFound)
        {
            ShowError(2, 0);
        }
        else
        if (errorCode == (int)PlayFabErrorCode.InvalidEmailOrPassword)
        {
            ShowError(3, 2);
        }
        else
        {
            ShowError(4, 2);
        }
    }

    private void OnDisable()
    {
        this.isLogInInProgress = false;
        EmailPlayFabController.instance.emailLogInError.RemoveListener(EmailLogInError);
        EmailPlayFabController.instance.emailLogInPassed.RemoveListener(LogInProcessFinished);

        PlayFabCustomController.instance.logInProcessFinishedEvent.RemoveListener(LogInProcessFinished);
        PlayFabCustomController.instance.logInProcessErrorEvent.RemoveListener(LogInProcessError);
    }
    public void CallEmailLogIn()
    {
        if (this.isLogInInProgress == true)
        {
            Debug.Log("Repeated calls rejected");
            return;
        }
        this.isLogInInProgress = true;
        EmailPlayFabController.instance.LoginWithEmail(mailField.text, passwordField.text);
    }

    public void RecoverEmailPassword()
    {
        // The typed address is kept in a static field, which the recover form copies into its own
        // field when enabled.
        SocialRecoverFormDialog.textFromLogIn = mailField.text;
        MainSceneFlowControll.instance.ShowRecoverFormDialog();
    }

    public void LogInWithVK()
    {
        if (this.isLogInInProgress == true)
        {
            Debug.Log("Repeated calls rejected");
            return;
        }
        this.isLogInInProgress = true;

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

    public void ErrorLogIn(int id)
    {
    }

    public void ShowError(int textIndex, int type)
    {
        // All error texts are hidden first so only one shows; textIndex must be below
        // errorTexts.Count, or the indexer throws.
        for (int i = 0; i < errorTexts.Count; i++)
        {
            errorTexts[i].SetActive(false);
        }
        errorTexts[textIndex].SetActive(true);
        errorAnimator.SetTrigger("Show");
        // Type 0 marks the mail field, 1 the password field, and any other value both.
        if (type == 0)
        {
            mailMarks.ShowError();
        }
        else
        if (type == 1)
        {
            passwordMarks.ShowError();
        }
        else
        {
            mailMarks.ShowError();
            passwordMarks.ShowError();
        }
    }

    public void MailClicked()
    {
        // Selecting one field deselects the other, so only one marker stays highlighted.
        mailMarks.Select();
        passwordMarks.Deselect();
    }

    public void MailEnd()
    {
        mailMarks.Deselect();
    }

    public void PasswordClicked()
    {
        mailMarks.Deselect();
        passwordMarks.Select();
    }

    public void PasswordEnd()
    {
        passwordMarks.Deselect();
    }

    /// <summary>
    /// Close returns to the main login dialog, while Back and Escape return to the options dialog.
    /// </summary>
    public void CloseButtonClicked()
    {
        MainSceneFlowControll.instance.ShowLogInDialog();
    }

    public void BackButtonClicked()
    {
        MainSceneFlowControll.instance.ShowLogInOptionsDialog();
    }
}

/*
 * Runs the email registration form. CallEmailSignUp passes the name, password and mail fields to
 * EmailPlayFabController. Its success event finishes login and closes the dialog, and its error
 * event maps the code to one errorTexts entry plus a red mark on the matching field. Analytics
 * events are logged on open and on the sign-up press when an events controller exists, and
 * OnDisable removes the listeners added in OnEnable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;

public class SocialSignUpFormDialog : MonoBehaviour
{
    public static SocialSignUpFormDialog instance;
    public InputField nameField;
    public InputField mailField;
    public InputField passwordField;

    public InputFieldMarksController nameMarks;
    public InputFieldMarksController mailMarks;
    public InputFieldMarksController passwordMarks;
    public Animator errorAnimator;
    public List<GameObject> errorTexts;
    
    private void Awake()
    {
        instance = this;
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
        LogCustomEvent(CustomEventNames.signup_dijalog);
        EmailPlayFabController.instance.emailSignUpError.AddListener(EmailSignUpError);
        EmailPlayFabController.instance.emailSignUpPassed.AddListener(SignUpProcessFinished);
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (Constants.nativeFullscreenShown == false)
            {
                BackButtonClicked();
            }
        }
    }

    private void SignUpProcessFinished()
    {
        Debug.Log("SignUpProcessFinished:");
        MainSceneFlowControll.instance.DidFinishLogIn();
        transform.parent.parent.SendMessage("CloseDialog");
    }

    private void EmailSignUpError(int errorCode)
    {
        Debug.Log("EmailSignUpError: " + errorCode);
        // EmailAddressNotAvailable and InvalidEmailAddress both show text 0 on the mail field, and
        // InvalidPassword shows text 1 on the password field.
        if(errorCode == (int)PlayFabErrorCode.EmailAddressNotAvailable)
        {
            ShowError(0, 0);
        }
        else
        if (errorCode == (int)PlayFabErrorCode.InvalidEmailAddress)
        {
            ShowError(0, 0);
        }
        else
        if (errorCode == (int)PlayFabErrorCode.InvalidPassword)
        {
            ShowError(1, 1);
        }
        else
        if (errorCode == (int)PlayFabErrorCode.InvalidUsername)
        {
            // InvalidUsername and the raw codes 1058, 1009, 1234 and 400 all show text 2 with the
            // name field marked.
            ShowError(2, 2);
        }
        else
        if (errorCode == 1058)
        {
            ShowError(2, 2);
        }
        else
        if (errorCode == 1009)
        {
            ShowError(2, 2);
        }
        else
        if (errorCode == 1234)
        {
            ShowError(2, 2);
        }
        else
        if (errorCode == 400)
        {
            ShowError(2, 2);
        }
        else
        {
            // Any other code shows text 4 and, since type 3 matches no single field, marks all
            // three.
            ShowError(4, 3);
        }
    }

    private void OnDisable()
    {
        EmailPlayFabController.instance.emailSignUpError.RemoveListener(EmailSignUpError);
        EmailPlayFabController.instance.emailSignUpPassed.RemoveListener(SignUpProcessFinished);
    }
    public void CallEmailSignUp()
    {
        LogCustomEvent(CustomEventNames.signup_dijalog_signup_btn);
        EmailPlayFabController.instance.RegisterNewPlayfabAccount(nameField.text, passwordField.text, passwordField.text, mailField.text);
    }

    /// <summary>
    /// Both password checks share text 3 and mark only the password field.
    /// </summary>
    public void PasswordLengthError()
    {
        ShowError(3, 1);
    }

    public void PasswordNotSameError()
    {
        ShowError(3, 1);
    }

    public void ShowError(int textIndex, int type)
    {
        // All texts are hidden before one is shown; textIndex must be below errorTexts.Count.
        for (int i = 0; i < errorTexts.Count; i++)
        {
            errorTexts[i].SetActive(false);
        }
        errorTexts[textIndex].SetActive(true);
        errorAnimator.SetTrigger("Show");
        // Type 0 marks the mail field, 1 the password field, 2 the name field, and any other value
        // all three.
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
        if (type == 2)
        {
            nameMarks.ShowError();
        }
        else
        {
            mailMarks.ShowError();
            passwordMarks.ShowError();
            nameMarks.ShowError();
        }
    }

    public void MailClicked()
    {
        // Selecting any field deselects the other two, so only one highlight remains.
        mailMarks.Select();
        passwordMarks.Deselect();
        nameMarks.Deselect();
    }

    public void MailEnd()
    {
        mailMarks.Deselect();
    }

    public void PasswordClicked()
    {
        mailMarks.Deselect();
        passwordMarks.Select();
        nameMarks.Deselect();
    }

    public void PasswordEnd()
    {
        passwordMarks.Deselect();
    }

    public void NicknameClicked()
    {
        nameMarks.Select();
        passwordMarks.Deselect();
        mailMarks.Deselect();
    }

    public void NicknameEnd()
    {
        nameMarks.Deselect();
    }

    public void CloseButtonClicked()
    {
        // The settings flag is read but left set here; SocialOptionsDialog clears it when it
        // closes.
        if (SocialOptionsDialog.openedFromSettings == true)
        {
            MainSceneFlowControll.instance.ShowLogInOptionsDialog();
        }
        else
        {
            MainSceneFlowControll.instance.ShowLogInDialog();
        }
    }

    /// <summary>
    /// Back and Escape both return to the options dialog.
    /// </summary>
    public void BackButtonClicked()
    {
        MainSceneFlowControll.instance.ShowLogInOptionsDialog();
    }
}

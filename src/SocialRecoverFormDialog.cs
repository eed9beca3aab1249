/*
 * Lets the user request a password-recovery email. The mail field starts with the address left in
 * the static textFromLogIn by the login form. A successful send shows the main screen and closes
 * the dialog, and any error shows one message with the mail field marked.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialRecoverFormDialog : MonoBehaviour
{
    public InputField mailField;
    public InputFieldMarksController mailMarks;
    public Animator errorAnimator;
    public Text errorText;
    /// <summary>
    /// Because it is static, the value survives between openings until the login form writes it
    /// again.
    /// </summary>
    public static string textFromLogIn = string.Empty;

    private void OnEnable()
    {
        mailField.text = textFromLogIn;
        EmailPlayFabController.instance.emailRecoverError.AddListener(EmailRecoverError);
        EmailPlayFabController.instance.emailRecoverPassed.AddListener(RecoverProcessFinished);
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

    private void RecoverProcessFinished()
    {
        Debug.Log("RecoverProcessFinished:");
        MainSceneFlowControll.instance.ShowMainScreen();
        transform.parent.parent.SendMessage("CloseDialog");
    }

    private void EmailRecoverError(int errorCode)
    {
        Debug.Log("EmailRecoverError: " + errorCode);
            // Every error code shows the same message, index 0.
            ShowError(0, 0);
    }

    private void OnDisable()
    {
        EmailPlayFabController.instance.emailRecoverError.RemoveListener(EmailRecoverError);
        EmailPlayFabController.instance.emailRecoverPassed.RemoveListener(RecoverProcessFinished);
    }
    public void CallEmailRecover()
    {
        // There is no in-progress guard here, so each press sends another request.
        EmailPlayFabController.instance.SendAccountRecoveryEmail(mailField.text);
    }

    public void MailClicked()
    {
        mailMarks.Select();
    }

    public void MailEnd()
    {
        mailMarks.Deselect();
    }

    public void ShowError(int textIndex, int type)
    {
        // The message is built from textIndex; type is not used, and only the mail field is
        // marked.
        errorText.text = "Error " + textIndex.ToString() + "  lokalizuj ovo";
        errorAnimator.SetTrigger("Show");
        mailMarks.ShowError();
    }

    public void CloseButtonClicked()
    {
        MainSceneFlowControll.instance.ShowLogInDialog();
    }

    public void BackButtonClicked()
    {
        MainSceneFlowControll.instance.ShowSignInFormDialog();
    }
}

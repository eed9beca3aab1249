// The lobby's account dialogs: log-in options (27), e-mail sign-in (28), sign-up (29) and recovery
// (30), the fake loader (33) and the progress choice (36).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class Scenes
{
    static partial void Dialog27(GameObject content)
    {
        SocialOptionsDialog d = content.GetComponent<SocialOptionsDialog>();
        Transform t = content.transform;
        Loc("Title", t, 80);
        FormSocialButtons(t, d.LogInWithVK, d.LogInWithFB, d.LogInAsGuest);
        FormButton("EmailSignInButton", t, d.LogInEmail, 81);
        FormButton("EmailSignUpButton", t, d.SignUpEmail, 82);
        FormButton("CloseButton", t, d.CloseButtonClicked, 1);
    }

    static partial void Dialog28(GameObject content)
    {
        SocialLogInFormDialog d = content.GetComponent<SocialLogInFormDialog>();
        Transform t = content.transform;
        Loc("Title", t, 81);
        d.mailField = FormField("MailField", t, 84, d.MailEnd, out d.mailMarks);
        d.passwordField = FormField("PasswordField", t, 85, d.PasswordEnd, out d.passwordMarks, true);
        d.errorAnimator = FormErrors(t, out d.errorTexts, 92, 93, 97, 98, 96);
        FormButton("LogInButton", t, d.CallEmailLogIn, 81);
        FormButton("ForgotPasswordButton", t, d.RecoverEmailPassword, 91);
        FormSocialButtons(t, d.LogInWithVK, d.LogInWithFB, d.LogInAsGuest);
        FormCloseBack(t, d.CloseButtonClicked, d.BackButtonClicked);
    }

    static partial void Dialog29(GameObject content)
    {
        SocialSignUpFormDialog d = content.GetComponent<SocialSignUpFormDialog>();
        Transform t = content.transform;
        Loc("Title", t, 82);
        d.nameField = FormField("NameField", t, 86, d.NicknameEnd, out d.nameMarks);
        d.mailField = FormField("MailField", t, 84, d.MailEnd, out d.mailMarks);
        d.passwordField = FormField("PasswordField", t, 85, d.PasswordEnd, out d.passwordMarks, true);
        d.errorAnimator = FormErrors(t, out d.errorTexts, 92, 93, 94, 95, 96);
        FormButton("SignUpButton", t, d.CallEmailSignUp, 82);
        FormCloseBack(t, d.CloseButtonClicked, d.BackButtonClicked);
    }

    static partial void Dialog30(GameObject content)
    {
        SocialRecoverFormDialog d = content.GetComponent<SocialRecoverFormDialog>();
        Transform t = content.transform;
        Loc("Title", t, 83);
        d.mailField = FormField("MailField", t, 84, d.MailEnd, out d.mailMarks);
        d.errorAnimator = Build.Obj<Animator>("Error", t);
        d.errorText = Label("ErrorText", d.errorAnimator.transform);
        FormButton("RecoverButton", t, d.CallEmailRecover, 83);
        FormCloseBack(t, d.CloseButtonClicked, d.BackButtonClicked);
    }

    static partial void Dialog33(GameObject content)
    {
        Loc("Message", content.transform, 101);
        FormButton("ContinueButton", content.transform, content.GetComponent<FakeLoaderDialog>().ContinueButtonClicked, 4);
    }

    /// <summary>The two progress panels are the buttons that pick them; Escape does not close it (its own
    /// Escape handler, CloseDialog, does nothing: a choice must be made).</summary>
    static partial void Dialog36(GameObject content)
    {
        ChooseProgressDialog d = content.GetComponent<ChooseProgressDialog>();
        content.transform.parent.parent.GetComponent<Dialogs>().controllEscapeButton = false;
        Loc("Title", content.transform, 103);
        d.localChooseProgressSettingns = ProgressPanel("LocalProgress", content.transform, 203, d.ChooseLocalSettings, out d.lastLocalTimeText);
        d.cloudChooseProgressSettingns = ProgressPanel("AccountProgress", content.transform, 124, d.ChooseAccountSettings, out d.lascloudTimeText);
    }

    static ChooseProgressSettingns ProgressPanel(string name, Transform parent, int title, UnityAction choose, out Text time)
    {
        ChooseProgressSettingns p = Build.Button(name, parent, choose).gameObject.AddComponent<ChooseProgressSettingns>();
        p.levelSettings = GameAssets.levelSettings;
        Loc("Title", p.transform, title);
        time = Loc("LastPlayed", p.transform, 204);
        Loc("Coins", p.transform, 32);
        p.coinsStateText = Label("CoinsState", p.transform);
        Loc("Diamonds", p.transform, 33);
        p.diamondsStateText = Label("DiamondsState", p.transform);
        Loc("Level", p.transform, 31);
        p.levelStateText = Label("LevelState", p.transform);
        Loc("Xp", p.transform, 152);
        p.xpStateText = Label("XpState", p.transform);
        return p;
    }

    static Button FormButton(string name, Transform parent, UnityAction onClick, int label)
    {
        Button b = Build.Button(name, parent, onClick);
        Loc("Label", b.transform, label);
        return b;
    }

    static void FormSocialButtons(Transform t, UnityAction vk, UnityAction facebook, UnityAction guest)
    {
        FormButton("VKButton", t, vk, 89);
        FormButton("FacebookButton", t, facebook, 88);
        FormButton("GuestButton", t, guest, 87);
    }

    static void FormCloseBack(Transform t, UnityAction close, UnityAction back)
    {
        FormButton("CloseButton", t, close, 1);
        FormButton("BackButton", t, back, 10);
    }

    /// <summary>An input field with its label and its marks (the marks' art is left to Build.FillBlanks);
    /// a password field is masked and has the show-password toggle.</summary>
    static InputField FormField(string name, Transform parent, int label, UnityAction endEdit, out InputFieldMarksController marks, bool password = false)
    {
        InputField field = Build.Obj<InputField>(name, parent);
        Loc("Label", field.transform, label);
        field.onEndEdit.AddListener(text => endEdit());
        marks = field.gameObject.AddComponent<InputFieldMarksController>();
        if (password)
        {
            field.contentType = InputField.ContentType.Password;
            TogglePasswordField toggle = Build.Obj<TogglePasswordField>("ShowPasswordButton", field.transform);
            toggle.passwordInput = field;
            toggle.gameObject.AddComponent<Button>().onClick.AddListener(toggle.ToggleInputType);
        }
        return field;
    }

    /// <summary>The form's error texts (hidden until ShowError picks one) under the Animator that shows them.</summary>
    static Animator FormErrors(Transform parent, out List<GameObject> texts, params int[] ids)
    {
        Animator errors = Build.Obj<Animator>("Errors", parent);
        texts = ids.Select((id, i) => { Text text = Loc("Error" + i, errors.transform, id); text.gameObject.SetActive(false); return text.gameObject; }).ToList();
        return errors;
    }
}

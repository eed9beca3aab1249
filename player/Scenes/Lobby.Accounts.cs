// The lobby's account dialogs: log-in options (27), e-mail sign-in (28), sign-up (29) and recovery
// (30), the fake loader (33) and the progress choice (36).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class Scenes
{
    static void Dialog27(GameObject content)
    {
        // The content must already carry SocialOptionsDialog, since every button here binds to
        // that instance.
        SocialOptionsDialog d = content.GetComponent<SocialOptionsDialog>();
        Transform t = content.transform;
        LocalizedLabel("Title", t, 80);
        FormSocialButtons(t, d.LogInWithVK, d.LogInWithFB, d.LogInAsGuest);
        LabeledButton("EmailSignInButton", t, d.LogInEmail, 81);
        LabeledButton("EmailSignUpButton", t, d.SignUpEmail, 82);
        LabeledButton("CloseButton", t, d.CloseButtonClicked, 1);
    }

    static void Dialog28(GameObject content)
    {
        SocialLogInFormDialog d = content.GetComponent<SocialLogInFormDialog>();
        Transform t = content.transform;
        LocalizedLabel("Title", t, 81);
        // FormField returns the InputField and hands back its marks controller through the out
        // argument.
        d.mailField = FormField("MailField", t, 84, d.MailEnd, out d.mailMarks);
        d.passwordField = FormField("PasswordField", t, 85, d.PasswordEnd, out d.passwordMarks, true);
        // Five error texts, indexed 0 to 4 in the order given.
        d.errorAnimator = FormErrors(t, out d.errorTexts, 92, 93, 97, 98, 96);
        LabeledButton("LogInButton", t, d.CallEmailLogIn, 81);
        LabeledButton("ForgotPasswordButton", t, d.RecoverEmailPassword, 91);
        FormSocialButtons(t, d.LogInWithVK, d.LogInWithFB, d.LogInAsGuest);
        FormCloseBack(t, d.CloseButtonClicked, d.BackButtonClicked);
    }

    static void Dialog29(GameObject content)
    {
        SocialSignUpFormDialog d = content.GetComponent<SocialSignUpFormDialog>();
        Transform t = content.transform;
        LocalizedLabel("Title", t, 82);
        d.nameField = FormField("NameField", t, 86, d.NicknameEnd, out d.nameMarks);
        d.mailField = FormField("MailField", t, 84, d.MailEnd, out d.mailMarks);
        d.passwordField = FormField("PasswordField", t, 85, d.PasswordEnd, out d.passwordMarks, true);
        // Same ids as the log-in list except at indexes 2 and 3, which are 94 and 95 here.
        d.errorAnimator = FormErrors(t, out d.errorTexts, 92, 93, 94, 95, 96);
        LabeledButton("SignUpButton", t, d.CallEmailSignUp, 82);
        FormCloseBack(t, d.CloseButtonClicked, d.BackButtonClicked);
    }

    static void Dialog30(GameObject content)
    {
        SocialRecoverFormDialog d = content.GetComponent<SocialRecoverFormDialog>();
        Transform t = content.transform;
        LocalizedLabel("Title", t, 83);
        d.mailField = FormField("MailField", t, 84, d.MailEnd, out d.mailMarks);
        // The recovery form has one error text under its Animator instead of a FormErrors list.
        d.errorAnimator = Build.Obj<Animator>("Error", t);
        d.errorText = Label("ErrorText", d.errorAnimator.transform);
        LabeledButton("RecoverButton", t, d.CallEmailRecover, 83);
        FormCloseBack(t, d.CloseButtonClicked, d.BackButtonClicked);
    }

    static void Dialog33(GameObject content)
    {
        LocalizedLabel("Message", content.transform, 101);
        LabeledButton("ContinueButton", content.transform, content.GetComponent<FakeLoaderDialog>().ContinueButtonClicked, 4);
    }

    /// <summary>The two progress panels are the buttons that pick them; Escape does not close it (its own
    /// Escape handler, CloseDialog, does nothing: a choice must be made).</summary>
    static void Dialog36(GameObject content)
    {
        ChooseProgressDialog d = content.GetComponent<ChooseProgressDialog>();
        DialogOf(content).controllEscapeButton = false;
        LocalizedLabel("Title", content.transform, 103);
        // Each panel is itself the button that picks its side. Its LastPlayed label comes back
        // through the out argument into the dialog's time field.
        d.localChooseProgressSettingns = ProgressPanel("LocalProgress", content.transform, 203, d.ChooseLocalSettings, out d.lastLocalTimeText);
        d.cloudChooseProgressSettingns = ProgressPanel("AccountProgress", content.transform, 124, d.ChooseAccountSettings, out d.lascloudTimeText);
    }

    static ChooseProgressSettingns ProgressPanel(string name, Transform parent, int title, UnityAction choose, out Text time)
    {
        // ChooseProgressSettingns is added to the button's own object, so a click anywhere on the
        // panel calls choose.
        ChooseProgressSettingns p = Build.Button(name, parent, choose).gameObject.AddComponent<ChooseProgressSettingns>();
        p.levelSettings = GameAssets.levelSettings;
        // Each localized caption is followed by the Text stored for that value: coins, diamonds,
        // level and xp.
        LocalizedLabel("Title", p.transform, title);
        time = LocalizedLabel("LastPlayed", p.transform, 204);
        LocalizedLabel("Coins", p.transform, 32);
        p.coinsStateText = Label("CoinsState", p.transform);
        LocalizedLabel("Diamonds", p.transform, 33);
        p.diamondsStateText = Label("DiamondsState", p.transform);
        LocalizedLabel("Level", p.transform, 31);
        p.levelStateText = Label("LevelState", p.transform);
        LocalizedLabel("Xp", p.transform, 152);
        p.xpStateText = Label("XpState", p.transform);
        return p;
    }

    /// <summary>
    /// Creates the three social buttons in VK, Facebook, guest order; both the log-in options and
    /// the e-mail sign-in dialogs use it.
    /// </summary>
    static void FormSocialButtons(Transform t, UnityAction vk, UnityAction facebook, UnityAction guest)
    {
        LabeledButton("VKButton", t, vk, 89);
        LabeledButton("FacebookButton", t, facebook, 88);
        LabeledButton("GuestButton", t, guest, 87);
    }

    static void FormCloseBack(Transform t, UnityAction close, UnityAction back)
    {
        LabeledButton("CloseButton", t, close, 1);
        LabeledButton("BackButton", t, back, 10);
    }

    /// <summary>An input field with its label and its marks (the marks' art is left to Build.FillBlanks);
    /// a password field is masked and has the show-password toggle.</summary>
    static InputField FormField(string name, Transform parent, int label, UnityAction endEdit, out InputFieldMarksController marks, bool password = false)
    {
        InputField field = Build.Obj<InputField>(name, parent);
        LocalizedLabel("Label", field.transform, label);
        // The typed string is dropped: endEdit takes no arguments, so the handler gets no text
        // from this event.
        field.onEndEdit.AddListener(text => endEdit());
        marks = field.gameObject.AddComponent<InputFieldMarksController>();
        if (password)
        {
            // Masked input, plus a ShowPasswordButton child whose added Button calls
            // ToggleInputType on this same field.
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
        // Select's index names each label (Error0, Error1, …) and keeps the list in the same order
        // as ids, so with the log-in ids Error2 holds 97. ToList runs the lazy Select at once;
        // without it, no label would be built here.
        texts = ids.Select((id, i) => { Text text = LocalizedLabel("Error" + i, errors.transform, id); text.gameObject.SetActive(false); return text.gameObject; }).ToList();
        return errors;
    }
}

/*
 * Registers, logs in and sends password-recovery mail through the PlayFab client API, checking the
 * input locally before any request is sent. Local failures go to the sign-up or log-in dialog
 * singletons, and server failures go to UnityEvents that carry the PlayFabErrorCode as an int. The
 * email, password and nickname are kept in fields between a request and its asynchronous callback,
 * because the success callbacks read them back. On success the callbacks write PlayerPrefs, hand
 * the result to PlayFabCustomController.instance and then raise the matching passed event.
 */
using PlayFab.ClientModels;
using PlayFab;
using System;
using UnityEngine;
using System.Text.RegularExpressions;


/// <summary>
/// Serializable so the event can be wired up in the Inspector; listeners receive the
/// PlayFabErrorCode value cast to int.
/// </summary>
[Serializable]
public class EmailErrorEvent : UnityEngine.Events.UnityEvent<int>{
}

public class EmailPlayFabController : MonoBehaviour{

    const string emailPattern = @"^([0-9a-zA-Z]([\+\-_\.][0-9a-zA-Z]+)*)+@(([0-9a-zA-Z][-\w]*[0-9a-zA-Z]*\.)+[a-zA-Z0-9]{2,17})$";

    /// <summary>
    /// Assigned in Awake, so callers must run after this component has awoken.
    /// </summary>
    public static EmailPlayFabController instance;

    /// <summary>
    /// These fields are filled before a request is sent and are read by OnRegisterResult and
    /// OnLoginResult once PlayFab answers.
    /// </summary>
    private string emailAdress = string.Empty;
    private string password = string.Empty;
    private string nickname = string.Empty;

    /// <summary>
    /// Each operation has an error event, carrying the error code, and a passed event with no
    /// arguments.
    /// </summary>
    public EmailErrorEvent emailLogInError;
    public UnityEngine.Events.UnityEvent emailLogInPassed;

    public EmailErrorEvent emailSignUpError;
    public UnityEngine.Events.UnityEvent emailSignUpPassed;

    public EmailErrorEvent emailRecoverError;
    public UnityEngine.Events.UnityEvent emailRecoverPassed;

    void Awake()
    {
        instance = this;
    }

    #region SIGN_UP

    public void RegisterNewPlayfabAccount(string user, string pass1, string pass2, string email){


        // Only the first empty field, checked in the order email, pass1, user, pass2, is shown in
        // the dialog, and no sign-up event is raised in this branch.
        if (user.Length == 0 || pass1.Length == 0 || pass2.Length == 0 || email.Length == 0)
        {

            Debug.Log("All fields are required.");
            if (email.Length == 0){
                if (SocialSignUpFormDialog.instance != null){
                    SocialSignUpFormDialog.instance.ShowError(0, 0);
                }
            }
            else if (pass1.Length == 0){

                if (SocialSignUpFormDialog.instance != null){
                    SocialSignUpFormDialog.instance.ShowError(1, 1);
                }
            }
            else if (user.Length == 0){
                if (SocialSignUpFormDialog.instance != null){
                    SocialSignUpFormDialog.instance.ShowError(2, 2);
                }
            }
            else if (pass2.Length == 0){
                if (SocialSignUpFormDialog.instance != null){
                    SocialSignUpFormDialog.instance.PasswordNotSameError();
                }
            }

            return;
        }

        // Both checks run first, but the email check is acted on first, so an invalid email hides
        // a bad password.
        bool passwordValidation = ValidatePassword(pass1, pass2);
        bool emailValidation = ValidateEmail(email);

        if (!emailValidation){
            emailSignUpError.Invoke((int)PlayFabErrorCode.InvalidEmailAddress);
            if (SocialSignUpFormDialog.instance != null){
                SocialSignUpFormDialog.instance.ShowError(0, 0);
            }
            Debug.Log("Invalid Email format.");
            return;
        }

        if (!passwordValidation){
            emailSignUpError.Invoke((int)PlayFabErrorCode.InvalidPassword);
            if (SocialSignUpFormDialog.instance != null){
                // Tells a mismatch apart from a password that is too short: "abc12" typed twice
                // matches but has only 5 characters, so the length error is shown.
                if (pass1 != pass2){
                    SocialSignUpFormDialog.instance.PasswordNotSameError();
                }
                else{
                    SocialSignUpFormDialog.instance.PasswordLengthError();
                }
            }
            Debug.Log("Passwords must match and be longer than 5 characters.");
            return;
        }

        // Stored before the request because OnRegisterResult writes these values to PlayerPrefs.
        emailAdress = email;
        password = pass1;
        nickname = user;

        RegisterPlayFabUserRequest registerRequest = new RegisterPlayFabUserRequest{ TitleId = PlayFabSettings.TitleId, Username = user, Email = email, Password = pass1, LoginTitlePlayerAccountEntity = true };
        PlayFabClientAPI.RegisterPlayFabUser(registerRequest, OnRegisterResult, OnRegisterError);

    }

    void OnRegisterResult(RegisterPlayFabUserResult result){

        // Switches the saved session to email mode by dropping the custom player id. RememberLogIn
        // then stores a login id asynchronously, so it may finish after the passed event has
        // fired.
        PlayerPrefs.DeleteKey("customPlayerID");
        PlayerPrefs.SetString("LoggedInViaMail", "LoggedInViaMail");
        PlayerPrefs.SetString("userEmail", emailAdress);
        RememberLogIn();
        PlayerPrefs.SetString("userNickname", nickname);

        Debug.Log("New Account Registered");
        // PlayFabCustomController.instance must already exist here.
        PlayFabCustomController.instance.NewUserRegistered(result);

        emailSignUpPassed.Invoke();


    }

    /// <summary>
    /// The message is only logged; listeners of emailSignUpError get just the numeric code. An
    /// InvalidParams error that names "Password" is reported as a password problem even if
    /// "Username" is also listed.
    /// </summary>
    void OnRegisterError(PlayFabError error)
    {
        string errorMessage = string.Empty;

        if (error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Password"))
        {
            errorMessage = "Invalid Password";
        }
        else if ((error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Username")) || (error.Error == PlayFabErrorCode.InvalidUsername))
        {
            errorMessage = "Invalid Username";
        }
        else if (error.Error == PlayFabErrorCode.AccountNotFound)
        {
            errorMessage = "Account Not Found, you must have a linked PlayFab account. Start by registering a new account or using your device id";
        }
        else if (error.Error == PlayFabErrorCode.AccountBanned)
        {
            errorMessage = "Account Banned";
        }
        else if (error.Error == PlayFabErrorCode.InvalidUsernameOrPassword)
        {
            errorMessage = "Invalid Username or Password";
        }
        else if (error.Error == PlayFabErrorCode.InvalidEmailAddress)
        {
            errorMessage = "Invalid email";
        }
        else if (error.Error == PlayFabErrorCode.DuplicateEmail)
        {
            errorMessage = "Duplicate email";
        }
        else
        {
            errorMessage = string.Format("Error {0}: {1}", error.HttpCode, error.ErrorMessage);
        }

        Debug.Log("Error: " + errorMessage);

        emailSignUpError.Invoke((int)error.Error);
    }

    #endregion

    #region LOG_IN

    /// <summary>
    /// Login with creds.
    /// </summary>
    public void LoginWithEmail(string user, string passw){

        // The user argument must be an email address, because it is checked against emailPattern
        // and sent as the Email field.
        if (user.Length > 0 && passw.Length > 0 && ValidateEmail(user)){

            emailAdress = user;
            password = passw;


            LoginWithEmailAddressRequest loginRequest = new LoginWithEmailAddressRequest { Email = user, Password = passw, TitleId = PlayFabSettings.TitleId };
            PlayFabClientAPI.LoginWithEmailAddress(loginRequest, OnLoginResult, OnLoginError);
        }
        else{
            // The event fires once, and then each check runs on its own. An empty user also fails
            // ValidateEmail, so in that case ShowError(0, 0) is called twice.
            emailLogInError.Invoke((int)PlayFabErrorCode.InvalidParams);
            if (user.Length == 0){
                Debug.Log("Username empty");
                if (SocialLogInFormDialog.instance != null){
                    SocialLogInFormDialog.instance.ShowError(0, 0);
                }
            }
            if (passw.Length == 0){
                Debug.Log("Password empty");
                if (SocialLogInFormDialog.instance != null){
                    SocialLogInFormDialog.instance.ShowError(1, 1);
                }
            }
            if (!ValidateEmail(user)){
                Debug.Log("Invalid Email format.");
                if (SocialLogInFormDialog.instance != null){
                    SocialLogInFormDialog.instance.ShowError(0, 0);
                }
            }

            Debug.Log("Username " + user + " or Password is invalid. Check credentails and try again");
        }
    
    }

    /// <summary>
    /// Login with the id that the last e-mail log-in linked to the account.
    /// </summary>
    public void LoginWithLoginID(string user, string loginID){
        // Clearing the password makes OnLoginResult skip RememberLogIn, because this account
        // already has a login id. With CreateAccount set to false, an unknown id ends in
        // OnLoginError rather than creating a new account.
        emailAdress = user;
        password = string.Empty;
        LoginWithCustomIDRequest loginRequest = new LoginWithCustomIDRequest { CustomId = loginID, CreateAccount = false, TitleId = PlayFabSettings.TitleId };
        PlayFabClientAPI.LoginWithCustomID(loginRequest, OnLoginResult, OnLoginError);
    }

    /// <summary>
    /// Keeps the log-in for the next launch without the password: the account's custom id is kept instead, and an account
    /// without one gets a random id linked to it.
    /// </summary>
    void RememberLogIn(){
        PlayerPrefs.DeleteKey("userPassword");
        PlayFabClientAPI.GetAccountInfo(new GetAccountInfoRequest(), info => {
            // An account that already has a custom id reuses it, so no new link is made.
            if (info.AccountInfo.CustomIdInfo != null){
                PlayerPrefs.SetString("userLoginID", info.AccountInfo.CustomIdInfo.CustomId);
                return;
            }
            // The "N" format gives 32 hex digits with no hyphens; the id is saved only after
            // PlayFab confirms the link.
            string loginID = Guid.NewGuid().ToString("N");
            LinkCustomIDRequest linkRequest = new LinkCustomIDRequest { CustomId = loginID };
            PlayFabClientAPI.LinkCustomID(linkRequest, result => PlayerPrefs.SetString("userLoginID", loginID), error => Debug.Log(error.ErrorMessage));
        }, error => Debug.Log(error.ErrorMessage));
    }

    /// <summary>
    /// Shared by both email login and login-id login; the two are told apart only by whether
    /// password is empty.
    /// </summary>
    void OnLoginResult(LoginResult result){
        PlayerPrefs.DeleteKey("customPlayerID");
        PlayerPrefs.SetString("LoggedInViaMail", "LoggedInViaMail");
        PlayerPrefs.SetString("userEmail", emailAdress);
        if (password.Length > 0){
            RememberLogIn();
        }
        Debug.Log("Log In Successful");
        PlayFabCustomController.instance.UserLogInViaEmail(result);

        emailLogInPassed.Invoke();
    }


    void OnLoginError(PlayFabError error){

        string errorMessage;

        // Uses the same mapping as OnRegisterError but without the email cases; listeners again
        // receive only error.Error.
        if (error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Password")){
            errorMessage = "Invalid Password";
        }
        else if ((error.Error == PlayFabErrorCode.InvalidParams && error.ErrorDetails.ContainsKey("Username")) || (error.Error == PlayFabErrorCode.InvalidUsername)){
            errorMessage = "Invalid Username";
        }
        else if (error.Error == PlayFabErrorCode.AccountNotFound){
            errorMessage = "Account Not Found, you must have a linked PlayFab account. Start by registering a new account or using your device id";
        }
        else if (error.Error == PlayFabErrorCode.AccountBanned){
            errorMessage = "Account Banned";
        }
        else if (error.Error == PlayFabErrorCode.InvalidUsernameOrPassword){
            errorMessage = "Invalid Username or Password";
        }
        else{
            errorMessage = string.Format("Error {0}: {1}", error.HttpCode, error.ErrorMessage);
        }

        emailLogInError.Invoke((int)error.Error);
    }

    #endregion

    #region RECOVER_PASSWORD

    /// <summary>
    /// No local format check is made here; the result arrives only through emailRecoverPassed or
    /// emailRecoverError.
    /// </summary>
    public void SendAccountRecoveryEmail(string email){

        var request = new SendAccountRecoveryEmailRequest { Email = email, TitleId = PlayFabSettings.TitleId };
        PlayFabClientAPI.SendAccountRecoveryEmail(request, SendingAccountRecoveryEmailRequestSuccess, SendingAccountRecoveryEmailRequestError);
    }

    void SendingAccountRecoveryEmailRequestSuccess(SendAccountRecoveryEmailResult result){
        Debug.Log("Recovery mail sent.");
        emailRecoverPassed.Invoke();
    }

    void SendingAccountRecoveryEmailRequestError(PlayFabError error){
        Debug.Log(error.ErrorMessage);
        emailRecoverError.Invoke((int)error.Error);
    }

    #endregion

    #region VALIDATION

    /// <summary>
    /// Regex.IsMatch throws on a null string, so callers must pass a non-null value.
    /// </summary>
    public bool ValidateEmail(string em){

        return Regex.IsMatch(em, emailPattern);

    }

    /// <summary>
    /// True only when both strings are equal and at least 6 characters long: "secret" twice passes,
    /// "abc12" twice does not.
    /// </summary>
    public bool ValidatePassword(string p1, string p2){
        bool result = false;
        if (p1 == p2 && p1.Length > 5){
            result = true;
        }
        return result;
    }

    #endregion



}

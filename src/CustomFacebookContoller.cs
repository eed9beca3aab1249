/*
 * Drives Facebook sign-in through the Facebook Unity SDK and passes the outcome to
 * PlayFabCustomController. The first Init call runs FB.Init. OnInitComplete then either reuses an
 * existing login or starts CallFBLogin, whose callback HandleResult repeats the same logged-in
 * steps. On success the Facebook user ID replaces the "customPlayerID" preference. The name and a
 * 128-pixel avatar are then requested asynchronously, and the results land in the static fields
 * and on PlayFabCustomController. Awake must have set instance, and
 * PlayFabCustomController.instance must exist before any of these paths run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Facebook.Unity;

public class CustomFacebookContoller : MonoBehaviour {
    public static CustomFacebookContoller instance;
    public static string myFacebookID = String.Empty;
    public static string myName = String.Empty;
    public static string mySurname = String.Empty;
    public static string myAvatarURL = String.Empty;

    /// <summary>
    /// Set only in OnInitComplete, so a later Init call skips FB.Init and goes straight to the
    /// login check or CallFBLogin.
    /// </summary>
    bool initialized = false;

    //Events
    public event Action LoggedIn;
    public event Action LoggedOut;
    
    private void Awake() {
        instance = this;
    }

    public void Init() {
        Debug.Log("FB Init");

        //first look at if you are already done this step
        if (initialized) {
            //We are done with setup and now we can login
            if (FB.IsLoggedIn) {
                // Same steps as in HandleResult and OnInitComplete: drop "customPlayerID", store
                // the ID under "UserFBID", then fetch the name and picture before notifying
                // PlayFabCustomController.
                myFacebookID = AccessToken.CurrentAccessToken.UserId;
                PlayerPrefs.DeleteKey("customPlayerID");
                PlayerPrefs.SetString("UserFBID", myFacebookID);
                GetUserName();
                GetPicture(myFacebookID);
                PlayFabCustomController.instance.OnFacebookLoggedIn();
            } else {
                this.CallFBLogin();
            }
        } else {
            FB.Init(this.OnInitComplete, this.OnHideUnity, null);
        }
    }

    public void CallFBLogin() {
        Debug.Log("FB CallFBLogin");
        // Asks only for public_profile. Success, cancel and error all come back through
        // HandleResult.
        FB.LogInWithReadPermissions(new List<string>() { "public_profile" }, this.HandleResult);
    }

    protected void HandleResult(IResult result) {
        if (result == null) {
            string msg = "Null Response\n";
            Debug.Log("HandleResult: " + msg);
            return;
        }

        // Some platforms return the empty string instead of null.
        if (!string.IsNullOrEmpty(result.Error)) {
            Debug.Log("HandleResult: " + result.Error);
        } else if (result.Cancelled) {
            string msg = "Cancelled - Check log for details";

            Debug.Log("HandleResult: " + msg);
        } else if (!string.IsNullOrEmpty(result.RawResult)) {
            Debug.Log("HandleResult: " + result.RawResult);
        } else {
            string msg = "Empty Response\n";

            Debug.Log("HandleResult: " + msg);
        }
        Debug.Log("HandleResult: " + result);

        // The branches above only log. The outcome rests on FB.IsLoggedIn alone, so a cancel or
        // error ends in logInProcessErrorEvent.
        if (FB.IsLoggedIn) {
            Debug.Log("FB IsLoggedIn");
            // Written once with a fixed value; only the key's presence is tested here.
            if (!PlayerPrefs.HasKey("logovaoSeNekadNaFacebook")) {
                PlayerPrefs.SetString("logovaoSeNekadNaFacebook", "aaa");
            }
            myFacebookID = AccessToken.CurrentAccessToken.UserId;
            PlayerPrefs.DeleteKey("customPlayerID");
            PlayerPrefs.SetString("UserFBID", myFacebookID);
            GetUserName();
            GetPicture(myFacebookID);
            // The null check skips the call when nobody subscribed. LoggedIn is raised only on
            // this interactive path, not when Init or OnInitComplete finds an existing session.
            if (LoggedIn != null) {
                LoggedIn();
            }

            PlayFabCustomController.instance.OnFacebookLoggedIn();
        } else {
            PlayFabCustomController.instance.logInProcessErrorEvent.Invoke();
            Debug.Log("FB IsLoggedIn false");
        }
    }

    private void OnInitComplete() {
        initialized = true;

        string logMsg = String.Format("OnInitCompleteCalled IsLoggedIn='{0}' IsInitialized='{1}'", FB.IsLoggedIn, FB.IsInitialized);

        // Both a missing token and a token without an active login fall through to CallFBLogin.
        if (AccessToken.CurrentAccessToken != null) {
            Debug.Log("OnInitComplete: " + logMsg);

            if (FB.IsLoggedIn) {
                myFacebookID = AccessToken.CurrentAccessToken.UserId;
                Debug.Log("FB already IsLoggedIn");
                if (!PlayerPrefs.HasKey("logovaoSeNekadNaFacebook")) {
                    PlayerPrefs.SetString("logovaoSeNekadNaFacebook", "aaa");
                }
                PlayerPrefs.DeleteKey("customPlayerID");
                PlayerPrefs.SetString("UserFBID", myFacebookID);
                GetUserName();
                GetPicture(myFacebookID);

                PlayFabCustomController.instance.OnFacebookLoggedIn();
            } else {
                this.CallFBLogin();
            }
        } else {
             
            Debug.Log("OnInitComplete: " + logMsg);
            CallFBLogin();
        }
    }

    private void OnHideUnity(bool isGameShown) {
        string logResponse = string.Format("Success Response: OnHideUnity Called {0}\n", isGameShown);

        Debug.Log("OnHideUnity: " + logResponse);

    }

    void GetPicture(string id) {
        // The URL is stored for other code to use. The FB.API call fetches the same picture as a
        // texture for ProfilePhotoCallback.
        myAvatarURL = "http://graph.facebook.com/" + id + "/picture?type=square&height=128&width=128";
        FB.API("/" + id + "/picture?type=square&height=128&width=128", HttpMethod.GET, ProfilePhotoCallback);
    }

    void ProfilePhotoCallback(IGraphResult result) {
        if (string.IsNullOrEmpty(result.Error) && result.Texture != null) {

            // Bottom-left pivot at 1 pixel per unit, so a 128x128 texture gives a 128x128-unit
            // sprite. On error or a missing texture, userImage is left unchanged and
            // imageDownloadedEvent is not invoked.
            Sprite mySprite = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.0f, 0.0f), 1.0f);
            PlayFabCustomController.instance.userImage = mySprite;
            PlayFabCustomController.instance.imageDownloadedEvent.Invoke();
        }
    }

    void GetUserName() {
        FB.API("/me?fields=first_name,last_name", HttpMethod.GET, GettingNameCallback);
    }



    private void GettingNameCallback(IGraphResult result) {
        if (string.IsNullOrEmpty(result.Error)) {
            // Reads first_name and last_name from the parsed response; only the first name is
            // saved to PlayerPrefs.
            var resDict = result.ResultDictionary as IDictionary;
            myName = resDict["first_name"].ToString();
            mySurname = resDict["last_name"].ToString();
            PlayerPrefs.SetString("MyFacebookName", myName.ToString());
            Debug.Log("Ime korisnika je: " + myName);
        }
    }
}

/*
 * Login dialog that prefills a random player name, forwards VK, Facebook or guest login requests
 * to PlayFabCustomController, and listens to its events while enabled. A finished image download
 * updates the profile picture, and a finished login notifies the main scene flow and closes the
 * dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialLoginDialog : MonoBehaviour
{
    public Image profileImage;
    public InputField playerUserName;


    private string CreateRandomName(int length)
    {
        string rndName = "Player_";
        const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        for (int i = 0; i < length; i++)
        {
            // Picks from 62 letters and digits, so a length of 10 yields a 17-character name:
            // Player_ followed by ten of them.
            rndName += chars[Random.Range(0, chars.Length)];
        }

        return rndName;
    }

    void Start()
    {
        playerUserName.text = CreateRandomName(10);
    }

    void OnEnable()
    {

        PlayFabCustomController.instance.imageDownloadedEvent.AddListener(ImageDownloaded);
        PlayFabCustomController.instance.logInProcessFinishedEvent.AddListener(LogInProcessFinished);
    }

    private void OnDisable()
    {
        PlayFabCustomController.instance.imageDownloadedEvent.RemoveListener(ImageDownloaded);
        PlayFabCustomController.instance.logInProcessFinishedEvent.RemoveListener(LogInProcessFinished);
    }

    public void LogInWithVK()
    {
        PlayFabCustomController.instance.CallVKLogin();
    }

    public void LogInWithFB()
    {
        PlayFabCustomController.instance.CallFBLogin();
    }

    public void LogInAsGuest()
    {
        PlayFabCustomController.instance.LogInWithAndroidID();
    }

    public void ImageDownloaded()
    {
        profileImage.sprite = PlayFabCustomController.instance.userImage;
    }

    public void LogInProcessFinished()
    {
        MainSceneFlowControll.instance.DidFinishLogIn();
        // Closes through the dialog container two levels up, the same path the shop uses.
        transform.parent.parent.SendMessage("CloseDialog");
    }

   
}

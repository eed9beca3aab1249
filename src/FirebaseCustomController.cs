using Firebase.Database;
using UnityEngine;

/// <summary>
/// Sends the player's feedback from the rate dialog to the Firebase database, one new entry per
/// message.
/// </summary>
public class FirebaseCustomController : MonoBehaviour
{
    public static FirebaseCustomController instance;

    void Awake()
    {
        instance = this;
    }

    public void SendRateMessage(string message)
    {
        Debug.Log("SendRateMessage: " + message);
        FirebaseDatabase.DefaultInstance.GetReference("rateMessages").Push().SetValueAsync(message);
    }
}

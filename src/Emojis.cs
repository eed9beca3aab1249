using UnityEngine;

/// <summary>
/// The emoji put before and after the text of each notification, indexed by notifId (0-15, in the
/// order of NotificationManager's notifications).
/// </summary>
public class Emojis : MonoBehaviour
{
    public static Emojis emojisInstance;

    public string[] emojisBeforeNotification;
    public string[] emojisAfterNotification;

    void Awake()
    {
        emojisInstance = this;
    }

    public string VratiEmotikonePreNotifikacije(int notifId)
    {
        return emojisBeforeNotification[notifId];
    }

    public string VratiEmotikonePosleNotifikacije(int notifId)
    {
        return emojisAfterNotification[notifId];
    }
}

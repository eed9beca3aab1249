/*
 * Keeps an installed flag on each ExternalAppsSO entry and answers per-app queries through the
 * static instance, which the constructor assigns. On Start it clears the iOS-disabled flag of the
 * Facebook and Twitter entries and then probes every entry through the Android package manager.
 * The probe runs again on each application pause and resume, so apps added or removed in the
 * background are picked up.
 */
using System;
using UnityEngine;

public class CheckExternalApps : MonoBehaviour
{
    public static CheckExternalApps instance;
    public ExternalAppsSO[] extApps;

    public enum appList
    {
        Facebook,
        Twitter,
        Instagram,
        Viber,
        Line,
        Invite,
        DefaultShare, 
        VK,
        Youtube,
        Emma,
        Masha,
        Oscar,
        LadyDog,
        TalkingSanta,
        SantaClaus,
        Telegram,
        Kimmy,
        Anna,
        PregnantEmma,
        Loui
    }

    public CheckExternalApps()
    {
        instance = this;
    }

    private void Start()
    {
        SetUpForIOS(false);
        CheckInstalledApps();
    }

    /// <summary>
    /// Only the Facebook and Twitter entries are changed; every other entry keeps its configured
    /// disabledForIOS value.
    /// </summary>
    void SetUpForIOS(bool arg)
    {
        for (int i = 0; i < extApps.Length; i++)
        {
            if (extApps[i].appName == appList.Facebook)
            {
                extApps[i].disabledForIOS = arg;
            }
            if(extApps[i].appName == appList.Twitter)
            {
                extApps[i].disabledForIOS = arg;
            }
        }
    }

    void CheckInstalledApps()
    {
        for (int i = 0; i < extApps.Length; i++)
        {
            // An entry counts as installed when its main bundle id resolves or defaultHas is set.
            // Otherwise the alternate ids in appBundle2 are tried in order and the first hit marks
            // the entry installed. No hit, or an empty appBundle2, leaves it false.
            if(IsAppInstalled(extApps[i].appBundle) || extApps[i].defaultHas)
            {
                extApps[i].installed = true;
            }
            else
            {
                if(extApps[i].appBundle2.Length > 0)
                {
                    for (int j = 0; j < extApps[i].appBundle2.Length; j++)
                    {
                        if(IsAppInstalled(extApps[i].appBundle2[j]))
                        {
                            extApps[i].installed = true;
                            break;
                        }
                        extApps[i].installed = false;
                    }
                }
                else
                {
                    extApps[i].installed = false;
                }            
            }
        }
    }

    /// <summary>
    /// Linear search by enum value. When no entry matches, appNumber stays 0, so the answer comes
    /// from the first entry in extApps.
    /// </summary>
    public bool ifAppInstalled(appList arg)
    {
        int appNumber = 0;
        for(int i = 0; i < extApps.Length; i++)
        {
            if(extApps[i].appName == arg)
            {
                appNumber = i;
                break;
            }
        }

        if(extApps[appNumber].installed)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the same lookup as ifAppInstalled, with the same fallback to the first entry.
    /// </summary>
    public bool ifAppDisabledForIOS(appList arg)
    {
        int appNumber = 0;
        for (int i = 0; i < extApps.Length; i++)
        {
            if (extApps[i].appName == arg)
            {
                appNumber = i;
                break;
            }
        }

        if (extApps[appNumber].disabledForIOS)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Runs on both pause and resume, so the flags are refreshed either way.
    /// </summary>
    private void OnApplicationPause(bool isPaused)
    {
        CheckInstalledApps();
    }

    /// <summary>
    /// Asks the current activity's PackageManager for a launch intent for the bundle id. A null
    /// intent counts as not installed, and so does an exception from the call, which is only
    /// logged.
    /// </summary>
    private bool IsAppInstalled(string bundleID)
    {
        using (AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        using (AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity"))
        using (AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager"))
        {
            Debug.Log(" ********LaunchOtherApp ");
            AndroidJavaObject launchIntent = null;
            //if the app is installed, no errors. Else, doesn't get past next line
            try
            {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundleID);
            }
            catch (Exception ex)
            {
                Debug.Log("exception" + ex.Message);
            }

            if (launchIntent == null)
                return false;
            // The intent only serves as a presence check, so it is disposed at once.
            launchIntent.Dispose();
            return true;
        }
    }
}

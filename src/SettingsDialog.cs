/*
 * Drives the tabbed settings dialog and stores the notification, sound and music toggles in
 * PlayerPrefs, mirroring them into Constants and the mixer. While enabled, it marks itself active
 * in a static flag and listens for PlayFabCustomController's login-finished event, which clears
 * the wait overlay and refreshes the connect and disconnect buttons. Opening it restores the saved
 * language and toggle states, selects tab 0, hides social buttons that were already used or whose
 * apps are missing, and reads the login state. The support tab fills device, OS, player and
 * version details into text templates that can be copied or sent to support.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsDialog : MonoBehaviour
{
    [Header("Sections")]
    public GameObject[] enabledSections;
    public GameObject[] disabledSections;
    public GameObject[] sectionsHolders;

    /// <summary>
    /// Public static flag that is true only between OnEnable and OnDisable.
    /// </summary>
    public static bool settingsDialogActive = false;

    [Header("Config")]
    public GameObject notifOn;
    public GameObject notifOff;

    public GameObject soundOn;
    public GameObject soundOff;

    public GameObject musicOn;
    public GameObject musicOff;

    public GameObject soundOnText;
    public GameObject soundOffText;

    public GameObject musicOnText;
    public GameObject musicOffText;

    public List<LanguagesSO> languages;

    public Image langSprite;
    public Text langText;

    /// <summary>
    /// Each stored int is 1 for on and 0 for off, and a missing key reads as 1, so all three
    /// options start enabled.
    /// </summary>
    private string notifKey = "IsNotificationEnabledKey";
    private string soundKey = "IsSoundEnabledKey";
    private string musicKey = "IsMusicEnabledKey";

    [Header("Social")]
    public CheckExternalApps.appList[] listForButtons;
    public GameObject[] socialButtons;
    public GameObject socialTab;
    public GameObject settingsTab;
    public GameObject supportTab;


    [Header("Support")]
    public Text[] infoTexts;


    [Header("LogInOut")]
    public GameObject connectButton;
    public GameObject disconnectButton;
    public GameObject[] iconsForConnectButton;
    public GameObject[] iconsForDisconnectButton;

    /// <summary>
    /// Index of the connect icon chosen in CheckButtons: 0 for VK, 1 for Facebook, and 2 otherwise,
    /// which is logged as mail. ConnectButtonClicked picks its event from this value.
    /// </summary>
    private int activeLogIn;

    public GameObject waitOverlay;

    void OnEnable( )
    {
        settingsDialogActive = true;
        // Requires PlayFabCustomController.instance to exist; OnDisable removes the listener
        // again, so a closed dialog gets no callbacks.
        PlayFabCustomController.instance.logInProcessFinishedEvent.AddListener(LogInProcessFinished);

        SetFlagAndLang();
        SetButtons();

        // Tab 0 is selected before ConfigureSocialSection runs, which may select it again and hide
        // the social tab when no social button applies.
        EnableSection(0);
        ConfigureSocialSection();
        CheckLogInState();
    }

    private void OnDisable( )
    {
        settingsDialogActive = false;
        PlayFabCustomController.instance.logInProcessFinishedEvent.RemoveListener(LogInProcessFinished);

        // Resetting to tab 0 on close means the dialog reopens on the first tab.
        EnableSection(0);
    }

    public void LogInProcessFinished( )
    {
        // Hides the overlay that DisconnectButtonClicked showed, then redraws the buttons for the
        // new login state.
        waitOverlay.SetActive(false);
        CheckLogInState();
    }

    public void SectionClicked( int sec )
    {
        EnableSection(sec);
    }

    private void EnableSection( int sec )
    {
        // enabledSections, disabledSections and sectionsHolders are indexed together and must each
        // be at least as long as enabledSections; a sec outside that range turns every tab off.
        for (int i = 0; i < enabledSections.Length; i++)
        {
            if (i == sec)
            {
                enabledSections[i].SetActive(true);
                disabledSections[i].SetActive(false);

                sectionsHolders[i].SetActive(true);
            }
            else
            {
                enabledSections[i].SetActive(false);
                disabledSections[i].SetActive(true);

                sectionsHolders[i].SetActive(false);
            }
        }

        // Index 2 is the support tab, and its details are filled each time it opens.
        if (sec == 2)
        {
            SetSupportInfo();
        }
    }

    private void CheckButtons( )
    {
        iconsForConnectButton[0].SetActive(false);
        iconsForConnectButton[1].SetActive(false);
        iconsForConnectButton[2].SetActive(false);

        // With the app checker present, VK wins over Facebook and the third icon is the fallback;
        // without it, an icon is picked at random from 0 to 2, since Random.Range excludes the
        // upper bound of 3.
        if (CheckExternalApps.instance != null)
        {
            if (CheckExternalApps.instance.ifAppInstalled(CheckExternalApps.appList.VK))
            {
                iconsForConnectButton[0].SetActive(true);
                activeLogIn = 0;
            }
            else if (CheckExternalApps.instance.ifAppInstalled(CheckExternalApps.appList.Facebook))
            {
                iconsForConnectButton[1].SetActive(true);
                activeLogIn = 1;
            }
            else
            {
                iconsForConnectButton[2].SetActive(true);
                activeLogIn = 2;
            }
        }
        else
        {
            activeLogIn = Random.Range(0, 3);
            iconsForConnectButton[activeLogIn].SetActive(true);
        }




        iconsForDisconnectButton[0].SetActive(false);
        iconsForDisconnectButton[1].SetActive(false);
        iconsForDisconnectButton[2].SetActive(false);

        // The disconnect icon follows the stored account ID, checking VK first, then Facebook, and
        // otherwise using the third icon.
        if (PlayerPrefs.HasKey("UserVKID"))
        {
            iconsForDisconnectButton[0].SetActive(true);
        }
        else if (PlayerPrefs.HasKey("UserFBID"))
        {
            iconsForDisconnectButton[1].SetActive(true);
        }
        else
        {
            iconsForDisconnectButton[2].SetActive(true);
        }
    }

    private void CheckLogInState( )
    {
        // Guests see only the connect button and everyone else sees only disconnect; the icons are
        // refreshed in both cases.
        if (PlayFabCustomController.instance.isGuest)
        {
            disconnectButton.SetActive(false);
            connectButton.SetActive(true);
        }
        else
        {
            disconnectButton.SetActive(true);
            connectButton.SetActive(false);
        }

        CheckButtons();
    }

    public void ConnectButtonClicked( )
    {
        if (activeLogIn == 0)
        {
            LogCustomEvent(CustomEventNames.settings_connect_vk_btn);
        }
        else if (activeLogIn == 1)
        {
            LogCustomEvent(CustomEventNames.settings_connect_fb_btn);
        }
        else
        {
            LogCustomEvent(CustomEventNames.settings_connect_mail_btn);
        }

        // Hides the dim and flags SocialOptionsDialog as opened from settings before the login
        // options dialog is shown.
        DialogsController.instance.HideDim();
        SocialOptionsDialog.openedFromSettings = true;
        MainSceneFlowControll.instance.ShowLogInOptionsDialog();
    }

    public void DisconnectButtonClicked( )
    {
        // Follows the stored account, as the disconnect icon does.
        if (PlayerPrefs.HasKey("UserVKID"))
        {
            LogCustomEvent(CustomEventNames.settings_disconnect_vk);
        }
        else if (PlayerPrefs.HasKey("UserFBID"))
        {
            LogCustomEvent(CustomEventNames.settings_disconnect_fb);
        }
        else
        {
            LogCustomEvent(CustomEventNames.settings_disconnect_mail);
        }

        // The overlay stays up until the login-finished event reaches LogInProcessFinished.
        waitOverlay.SetActive(true);
        PlayFabCustomController.instance.LogOutOfSomeAccount();
    }

    private void SetFlagAndLang( )
    {


        // Falls back to a fixed language ID when none is stored; if no LanguagesSO matches, the
        // sprite and name are left as they are.
        string lang = PlayerPrefs.GetString(Constants.languagePrefsKey, "Engleski");

        for (int i = 0; i < languages.Count; i++)
        {
            if (languages[i].languageID == lang)
            {
                langSprite.sprite = languages[i].langSprite;

                langText.text = languages[i].nativeName;
                break;
            }
        }
    }

    private void SetButtons( )
    {
        SetNotif();
        SetSound();
        SetMusic();
    }

    private void SetNotif( )
    {
        // Writes the flag to Constants and shows the matching on or off object, so the UI and the
        // global state agree after this call.
        if (PlayerPrefs.GetInt(notifKey, 1) == 1)
        {
            Constants.notificationsEnabled = true;
            notifOn.SetActive(true);
            notifOff.SetActive(false);
        }
        else
        {
            Constants.notificationsEnabled = false;
            notifOn.SetActive(false);
            notifOff.SetActive(true);
        }
    }

    private void SetSound( )
    {
        if (PlayerPrefs.GetInt(soundKey, 1) == 1)
        {
            Constants.soundEnabled = true;
            soundOn.SetActive(true);
            soundOff.SetActive(false);

            soundOnText.SetActive(true);
            soundOffText.SetActive(false);

            // The mixer is updated only when MixerController exists; Constants and the UI change
            // regardless.
            if (MixerController.instance != null)
            {
                MixerController.instance.SetSoundOnOff(true);
            }
        }
        else
        {
            Constants.soundEnabled = false;
            soundOn.SetActive(false);
            soundOff.SetActive(true);

            soundOnText.SetActive(false);
            soundOffText.SetActive(true);

            if (MixerController.instance != null)
            {
                MixerController.instance.SetSoundOnOff(false);
            }
        }
    }

    private void SetMusic( )
    {
        if (PlayerPrefs.GetInt(musicKey, 1) == 1)
        {
            Constants.musicEnabled = true;
            musicOn.SetActive(true);
            musicOff.SetActive(false);

            musicOnText.SetActive(true);
            musicOffText.SetActive(false);

            if (MixerController.instance != null)
            {
                MixerController.instance.SetMusicOnOff(true);
            }
        }
        else
        {
            Constants.musicEnabled = false;
            musicOn.SetActive(false);
            musicOff.SetActive(true);

            musicOnText.SetActive(false);
            musicOffText.SetActive(true);

            if (MixerController.instance != null)
            {
                MixerController.instance.SetMusicOnOff(false);
            }
        }
    }

    public void VkLogInOut( )
    {
    }

    public void ToggleNotifications( )
    {
        // Flips the stored value, reads it back to pick the on or off event, then reapplies it
        // through SetNotif; a missing key counts as on, so the first toggle turns notifications
        // off.
        PlayerPrefs.SetInt(notifKey, PlayerPrefs.GetInt(notifKey, 1) == 1 ? 0 : 1);

        if (PlayerPrefs.GetInt(notifKey, 1) == 1)
        {
            LogCustomEvent(CustomEventNames.settings_notifications_on);
        }
        else
        {
            LogCustomEvent(CustomEventNames.settings_notifications_off);
        }

        SetNotif();
    }

    public void ToggleSound( )
    {
        // Uses the same flip, log and reapply steps as notifications, with SetSound also updating
        // the mixer.
        PlayerPrefs.SetInt(soundKey, PlayerPrefs.GetInt(soundKey, 1) == 1 ? 0 : 1);

        if (PlayerPrefs.GetInt(soundKey, 1) == 1)
        {
            LogCustomEvent(CustomEventNames.settings_sound_on);
        }
        else
        {
            LogCustomEvent(CustomEventNames.settings_sound_off);
        }

        SetSound();
    }

    public void ToggleMusic( )
    {
        // Music follows the same steps, reapplied through SetMusic.
        PlayerPrefs.SetInt(musicKey, PlayerPrefs.GetInt(musicKey, 1) == 1 ? 0 : 1);

        if (PlayerPrefs.GetInt(musicKey, 1) == 1)
        {
            LogCustomEvent(CustomEventNames.settings_music_on);
        }
        else
        {
            LogCustomEvent(CustomEventNames.settings_music_off);
        }

        SetMusic();
    }

    public void HowToPlay( )
    {
        LogCustomEvent(CustomEventNames.settings_howtoplay_btn);
    }

    public void PrivacyPolicy( )
    {
        LogCustomEvent(CustomEventNames.settings_legal_support_privacy_btn);

        if (Communication.instance != null)
        {
            Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.OpenPrivacy);
        }
    }

    public void RateUs( )
    {
        LogCustomEvent(CustomEventNames.settings_rate_us_btn);

        if (Communication.instance != null)
        {
            Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.Rate);
        }
    }

    public void MoreGames( )
    {
        LogCustomEvent(CustomEventNames.settings_more_games_btn);

        if (Communication.instance != null)
        {
            Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.MoreGames);
        }
    }

    private void ConfigureSocialSection( )
    {
        // Without the app checker, the social buttons and tabs keep their scene setup.
        if (CheckExternalApps.instance == null) return;

        bool anyButtonShown = false;

        for (int i = 0; i < socialButtons.Length; i++)
        {
            // Button i maps to listForButtons[i], which must be at least as long as socialButtons;
            // a button shows only when its app is installed and no SocialOptionUsed key exists for
            // it.
            if (CheckExternalApps.instance.ifAppInstalled(listForButtons[i]) && !PlayerPrefs.HasKey("SocialOptionUsed" + listForButtons[i].ToString()))
            {
                socialButtons[i].SetActive(true);
                anyButtonShown = true;
            }
            else
            {
                socialButtons[i].SetActive(false);
            }
        }

        // With nothing to show, the social tab is hidden and the settings and support tabs move to
        // x 105 and -105 at y 50.
        if (!anyButtonShown)
        {
            EnableSection(0);
            socialTab.SetActive(false);
            settingsTab.GetComponent<RectTransform>().anchoredPosition = new Vector2(105, 50);
            supportTab.GetComponent<RectTransform>().anchoredPosition = new Vector2(-105, 50);
        }
    }

    public void SocialButtonClicked( int id )
    {
        // Without Communication, nothing is stored and nothing is opened.
        if (Communication.instance == null) return;

        // The key is written before the switch, so the closing ConfigureSocialSection call hides
        // this button; only the key's presence is checked there.
        PlayerPrefs.SetString("SocialOptionUsed" + listForButtons[id].ToString(), "aaaa");

        // The id indexes listForButtons above and selects the follow action here; ids without a
        // case still mark the option as used but open nothing.
        switch (id)
        {
            case 0:
                Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.FollowFB);
                LogCustomEvent(CustomEventNames.follow_us_on_facebook);
                break;
            case 1:
                Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.FollowInsta);
                LogCustomEvent(CustomEventNames.follow_us_on_instagram);
                break;
            case 2:
                Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.FollowTwitter);
                LogCustomEvent(CustomEventNames.follow_us_on_twitter);
                break;
            case 3:
                Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.FollowVK);
                LogCustomEvent(CustomEventNames.follow_us_on_vk);
                break;
            case 4:
                Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.FollowTelegram);
                LogCustomEvent(CustomEventNames.follow_us_on_telegram);
                break;
            case 5:
                Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.FollowViber);
                LogCustomEvent(CustomEventNames.follow_us_on_viber);
                break;
            case 6:
                Communication.instance.DoMiscellaneousEvent(MiscellaneousEvents.FollowLine);
                LogCustomEvent(CustomEventNames.follow_us_on_line);
                break;
            default:
                Debug.Log("prazno");
                break;
        }

        ConfigureSocialSection();
    }

    /// <summary>
    /// Logging is skipped when no CustomEventsController exists.
    /// </summary>
    public void LogCustomEvent( CustomEventNames eventName )
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }


    private void SetSupportInfo( )
    {
        // Each text is a template holding the *#* marker; after the first replacement the marker
        // is gone, so reopening the tab keeps the first values.
        string device = SystemInfo.deviceModel;
        infoTexts[0].text = infoTexts[0].text.Replace("*#*", device);

        string os = SystemInfo.operatingSystem;
        infoTexts[1].text = infoTexts[1].text.Replace("*#*", os);
        
        // Requires PlayFabCustomController.instance, and infoTexts needs at least five entries.
        string id = PlayFabCustomController.instance.playerID;
        infoTexts[3].text = infoTexts[3].text.Replace("*#*", id);

        string version = PlayFabCustomController.instance.GetCurrentVersionName();
        infoTexts[4].text = infoTexts[4].text.Replace("*#*", version);
    }

    public void CopyDetailsClicked( )
    {
        string details = string.Empty;

        // Each text is appended with a trailing newline, giving one line per entry in array order.
        for (int i = 0; i < infoTexts.Length; i++)
        {
            details += infoTexts[i].text;
            details += "\n";
        }

        // The clipboard copy needs Communication; the log line prints the details either way.
        if (Communication.instance != null)
        {
            Communication.instance.CopyTextToClipboard(details);
        }

        Debug.Log("clipboard: " + details);
    }

    public void ContactSupportClicked( )
    {
        string details = string.Empty;

        for (int i = 0; i < infoTexts.Length; i++)
        {
            details += infoTexts[i].text;
            details += "\n";
        }

        if (Communication.instance != null)
        {
            // Sends the same joined details as CopyDetailsClicked along with the contact-support
            // request.
            Communication.instance.DoMiscellaneousEventWithParameter(MiscellaneousEvents.ContactSupport, details);
        }
    }

}

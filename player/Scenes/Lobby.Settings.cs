// The lobby's settings area: the settings, language, profile, rules, legal, quit and rate dialogs, the
// top bar's settings and profile buttons, and the card deck design, the rooms' titles and closed signs that
// follow the chosen language.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>The first of the texts this area appended to Localization/Interface: Support, How to play, More games,
    /// Legal and support, Copy, Contact support, Win rate, Best win streak.</summary>
    const int SettingsText = 205;

    /// <summary>
    /// Lobby runs this first of the area builders. It relies on dialogs[23] being the
    /// LanguageDialog, as set by lobbyDialogs order and Dialog23. canvas.Find searches only direct
    /// children, and Lobby creates TopBar directly under the canvas.
    /// </summary>
    static void LobbySettings(Transform canvas, MainSceneFlowControll flow)
    {
        Transform topBar = canvas.Find("TopBar");
        LabeledButton("SettingsButton", topBar, flow.ShowSettingsDialog, 21);
        LabeledButton("ProfileButton", topBar, flow.ShowProfilePageDialog, 22);
        CardDeckDesignController deck = Build.Obj<CardDeckDesignController>("CardDeckDesign", canvas);
        deck.cardMainMaterials = GameAssets.cardMaterials;
        // The true argument finds the LanguageDialog on the dialog's Content even while it is
        // inactive.
        LanguageChangedEvent languageChanged = flow.dialogsController.dialogs[23].GetComponentInChildren<LanguageDialog>(true).languageChangedEvent;
        languageChanged.AddListener(deck.LanguageChanged);
        // Subscribes every CasinoTitlesController and ClosedCasinoSigns under the canvas, inactive
        // ones included. Only components that exist at this moment are subscribed; any added by
        // later builders are not.
        foreach (CasinoTitlesController titles in canvas.gameObject.GetComponentsInChildren<CasinoTitlesController>(true)) languageChanged.AddListener(titles.LanguageChanged);
        foreach (ClosedCasinoSigns signs in canvas.gameObject.GetComponentsInChildren<ClosedCasinoSigns>(true)) languageChanged.AddListener(signs.LanguageChanged);
    }

    /// <summary>A caption and its value label (the value set by the dialog's code).</summary>
    static Text InfoRow(string name, Transform parent, int id, string value = "")
    {
        // A negative id means no localized caption: the row's name becomes the plain caption text.
        // The OS row passes -1, so its caption reads "OS".
        if (id < 0) Label(name + "Label", parent, name); else LocalizedLabel(name + "Label", parent, id);
        // Only the value label is returned; the caption is not kept anywhere.
        return Label(name, parent, value);
    }

    /// <summary>
    /// Makes three inactive placeholders named name0, name1 and name2.
    /// </summary>
    static GameObject[] BlankIcons(string name, Transform parent) { return Enumerable.Range(0, 3).Select(k => Build.Obj(name + k, parent, false)).ToArray(); }

    static void Dialog2(GameObject content)
    {
        KnowTheRulesDialog d = content.GetComponent<KnowTheRulesDialog>();
        d.message1 = LocalizedLabel("Message1", content.transform, 53).gameObject;
        d.message2 = LocalizedLabel("Message2", content.transform, 54).gameObject;
        // message2 starts hidden. Both messages are kept as GameObjects so the dialog script can
        // switch between them.
        d.message2.SetActive(false);
        d.yesButton = LabeledButton("YesButton", content.transform, d.UserClickedYes, 2).gameObject;
        d.noButton = LabeledButton("NoButton", content.transform, d.UserClickedNo, 3).gameObject;
    }

    static void Dialog3(GameObject content)
    {
        LocalizedLabel("Title", content.transform, 55);
        LocalizedLabel("Rules", content.transform, 56);
        // CloseButton already wires the Dialogs CloseDialog. RulesClosed is added as a second
        // listener on the same button and runs after it, in registration order.
        CloseButton(content).onClick.AddListener(content.GetComponent<ShortRulesDialog>().RulesClosed);
    }

    static void Dialog14(GameObject content)
    {
        ProfilePageDialog d = content.GetComponent<ProfilePageDialog>();
        Transform t = content.transform;
        d.levelSettings = GameAssets.levelSettings;
        d.userSettings = GameAssets.userSettings;
        LocalizedLabel("Title", t, 22);
        d.avatarImage = Build.Obj<Image>("Avatar", t);
        d.playerName = Label("PlayerName", t);
        d.countryFlagImage = Build.Obj<Image>("Flag", t);
        d.countryName = Label("Country", t);
        d.levelNumberText = InfoRow("Level", t, 31);
        d.fillImage = Build.Obj<Image>("XpFill", t);
        d.xpText = Label("Xp", t);
        d.totalWins = InfoRow("Wins", t, 40);
        // These ids are offsets into the SettingsText list. Win rate is SettingsText + 6 = 211 and
        // Best win streak is SettingsText + 7 = 212; the list starts with Support at +0.
        d.winRate = InfoRow("WinRate", t, SettingsText + 6);
        d.bestWinStrike = InfoRow("BestWinStreak", t, SettingsText + 7);
        d.coinsCollected = InfoRow("CoinsCollected", t, 32);
        d.diamondsCollected = InfoRow("DiamondsCollected", t, 33);
        d.timeSpentInGame = InfoRow("TimeInGame", t, 43);
        CloseButton(content);
    }

    static void Dialog16(GameObject content)
    {
        SettingsDialog d = content.GetComponent<SettingsDialog>();
        Transform t = content.transform;
        // content.transform.root is the LobbyCanvas, and Lobby creates the flow controller there
        // before it builds any dialog, so this lookup finds it.
        MainSceneFlowControll flow = content.transform.root.GetComponentInChildren<MainSceneFlowControll>(true);
        LocalizedLabel("Title", t, 21);
        // Tab captions: 21 (the same text as the title), 120, and SettingsText, which is 205,
        // Support.
        int[] tabTexts = { 21, 120, SettingsText };
        string[] tabs = { "Settings", "Social", "Support" };
        d.enabledSections = new GameObject[3]; d.disabledSections = new GameObject[3]; d.sectionsHolders = new GameObject[3];
        // Tab i passes i to SectionClicked. Selected and Unselected are children of the tab
        // button, while the section holder is a direct child of content. The three arrays are
        // filled at the same index.
        for (int i = 0; i < 3; i++)
        {
            Transform tab = Build.Button(tabs[i] + "Tab", t, d.SectionClicked, i).transform;
            LocalizedLabel("Label", tab, tabTexts[i]);
            d.enabledSections[i] = Build.Obj("Selected", tab);
            d.disabledSections[i] = Build.Obj("Unselected", tab);
            d.sectionsHolders[i] = Build.Obj(tabs[i] + "Section", t);
        }
        // Each tab is recovered as the parent of its Selected object, which is the button made in
        // the loop.
        d.settingsTab = d.enabledSections[0].transform.parent.gameObject;
        d.socialTab = d.enabledSections[1].transform.parent.gameObject;
        d.supportTab = d.enabledSections[2].transform.parent.gameObject;

        Transform s = d.sectionsHolders[0].transform;
        // The sound and music buttons each carry their own on/off icons and their on/off texts
        // (ids 16 and 17) as children. The notifications button below gets only the texts.
        Transform sound = LabeledButton("SoundButton", s, d.ToggleSound, 115).transform;
        d.soundOn = Build.Obj("SoundOnIcon", sound); d.soundOff = Build.Obj("SoundOffIcon", sound);
        d.soundOnText = LocalizedLabel("On", sound, 16).gameObject; d.soundOffText = LocalizedLabel("Off", sound, 17).gameObject;
        Transform music = LabeledButton("MusicButton", s, d.ToggleMusic, 116).transform;
        d.musicOn = Build.Obj("MusicOnIcon", music); d.musicOff = Build.Obj("MusicOffIcon", music);
        d.musicOnText = LocalizedLabel("On", music, 16).gameObject; d.musicOffText = LocalizedLabel("Off", music, 17).gameObject;
        Transform notif = LabeledButton("NotificationsButton", s, d.ToggleNotifications, 117).transform;
        d.notifOn = LocalizedLabel("On", notif, 16).gameObject; d.notifOff = LocalizedLabel("Off", notif, 17).gameObject;
        // This button opens the language dialog through the flow controller, not through
        // SettingsDialog.
        Transform lang = LabeledButton("LanguageButton", s, flow.ShowLanguagesDialog, 74).transform;
        d.languages = GameAssets.languages.ToList();
        d.langSprite = Build.Obj<Image>("Flag", lang);
        d.langText = Label("Language", lang);
        LocalizedLabel("AccountLabel", s, 124);
        d.connectButton = LabeledButton("ConnectButton", s, d.ConnectButtonClicked, 14).gameObject;
        d.iconsForConnectButton = BlankIcons("Icon", d.connectButton.transform);
        d.disconnectButton = LabeledButton("DisconnectButton", s, d.DisconnectButtonClicked, 15).gameObject;
        d.iconsForDisconnectButton = BlankIcons("Icon", d.disconnectButton.transform);
        LabeledButton("PrivacyButton", s, d.PrivacyPolicy, 118);
        LabeledButton("RateUsButton", s, d.RateUs, 119);
        LabeledButton("MoreGamesButton", s, d.MoreGames, SettingsText + 2);
        // The How to play button first runs d.HowToPlay and then flow.ShowShortRulesDialog, in
        // registration order.
        LabeledButton("HowToPlayButton", s, d.HowToPlay, SettingsText + 1).onClick.AddListener(flow.ShowShortRulesDialog);

        // Each name must match a CheckExternalApps.appList member exactly, or Enum.Parse throws
        // ArgumentException. listForButtons and socialButtons share index i, which is the value
        // each button passes to SocialButtonClicked.
        string[] social = { "Facebook", "Instagram", "Twitter", "VK", "Telegram", "Viber", "Line" };
        d.listForButtons = social.Select(n => (CheckExternalApps.appList)System.Enum.Parse(typeof(CheckExternalApps.appList), n)).ToArray();
        d.socialButtons = social.Select((n, i) => Build.Button<int>(n + "Button", d.sectionsHolders[1].transform, d.SocialButtonClicked, i).gameObject).ToArray();
        // The label text is the object's name with "Button" removed, so "FacebookButton" shows
        // "Facebook".
        foreach (GameObject b in d.socialButtons) Label("Label", b.transform, b.name.Replace("Button", ""));

        Transform info = d.sectionsHolders[2].transform;
        // infoTexts holds five labels in this order: Device, OS, Info2, PlayerID, Version. Info2
        // has no caption and starts empty.
        d.infoTexts = new[] { InfoRow("Device", info, 123, "*#*"), InfoRow("OS", info, -1, "*#*"), Label("Info2", info), InfoRow("PlayerID", info, 122, "*#*"), InfoRow("Version", info, 121, "*#*") };
        LabeledButton("CopyButton", info, d.CopyDetailsClicked, SettingsText + 4);
        LabeledButton("ContactSupportButton", info, d.ContactSupportClicked, SettingsText + 5);
        LabeledButton("LegalButton", info, flow.ShowLegalSupportDialog, SettingsText + 3);
        CloseButton(content);
        // Made last, the wait overlay is the last sibling, so Unity UI draws it above the dialog's
        // other children. It is created and then hidden.
        d.waitOverlay = LocalizedLabel("WaitOverlay", t, 19).gameObject;
        d.waitOverlay.SetActive(false);
    }

    static void Dialog23(GameObject content)
    {
        LanguageDialog d = content.GetComponent<LanguageDialog>();
        LocalizedLabel("Title", content.transform, 74);
        d.languages = GameAssets.languages.ToList();
        // Both d.languages and the buttons come from GameAssets.languages in the same order, so
        // button i passes i and matches d.languages[i]. The Image is added to the button object
        // and becomes its buttonsImages entry.
        d.buttonsImages = GameAssets.languages.Select((l, i) =>
        {
            Image button = Build.Button<int>(l.name + "Button", content.transform, d.ChangeLanguage, i).gameObject.AddComponent<Image>();
            Label("Label", Build.Obj<Image>("Frame", button.transform).transform);
            return button;
        }).ToArray();
        LabeledButton("CloseButton", content.transform, d.CloseDialog, 1);
    }

    static void Dialog24(GameObject content)
    {
        LegalAndSupportDialog d = content.GetComponent<LegalAndSupportDialog>();
        // The title reuses SettingsText + 3 = 208, Legal and support, the same text as the
        // settings dialog's Legal button.
        LocalizedLabel("Title", content.transform, SettingsText + 3);
        LabeledButton("PrivacyButton", content.transform, d.PrivacyPolicy, 75);
        LabeledButton("FAQButton", content.transform, d.FAQ, 76);
        LabeledButton("CreditsButton", content.transform, d.Credits, 77);
        LabeledButton("AboutButton", content.transform, d.AboutDeveloper, 78);
        LabeledButton("CloseButton", content.transform, d.CloseDialog, 1);
    }

    static void Dialog26(GameObject content)
    {
        QuitDialog d = content.GetComponent<QuitDialog>();
        d.playerSettings = GameAssets.userSettings;
        LocalizedLabel("Title", content.transform, 79);
        LabeledButton("QuitButton", content.transform, d.QuitGame, 2);
        // No closes through the Dialogs component two levels up, since this dialog only wires
        // QuitGame itself.
        LabeledButton("NoButton", content.transform, DialogOf(content).CloseDialog, 3);
    }

    static void Dialog38(GameObject content)
    {
        Rate1Dialog d = content.GetComponent<Rate1Dialog>();
        LocalizedLabel("Title", content.transform, 105);
        LabeledButton("YesButton", content.transform, d.YesButtonClicked, 2);
        LabeledButton("NoButton", content.transform, d.NoButtonClicked, 3);
    }

    static void Dialog39(GameObject content)
    {
        RateYesDialog d = content.GetComponent<RateYesDialog>();
        LocalizedLabel("Message", content.transform, 106);
        LabeledButton("RateButton", content.transform, d.RateButtonClicked, 107);
        LabeledButton("CloseButton", content.transform, d.CloseButtonClicked, 1);
    }

    static void Dialog40(GameObject content)
    {
        RateNoDialog d = content.GetComponent<RateNoDialog>();
        LocalizedLabel("Message", content.transform, 108);
        InputField field = Build.Obj<InputField>("FeedbackInput", content.transform);
        // The input field's text component and d.feedbackText are the same Text, so the dialog
        // reads exactly what the user types.
        field.textComponent = d.feedbackText = Label("Text", field.transform);
        LabeledButton("SendButton", content.transform, d.SendFeedbackButtonClicked, 109);
        LabeledButton("CloseButton", content.transform, d.CloseButtonClicked, 1);
    }
}

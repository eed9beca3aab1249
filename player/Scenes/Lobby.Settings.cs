// The lobby's settings area: the settings, language, profile, rules, legal, quit and rate dialogs, the
// top bar's settings and profile buttons, and the card deck design that follows the chosen language.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>The first of the texts this area appended to Localization/Interface: Support, How to play, More games,
    /// Legal and support, Copy, Contact support, Win rate, Best win streak.</summary>
    const int SettingsText = 205;

    static partial void LobbySettings(Transform canvas, MainSceneFlowControll flow)
    {
        Transform topBar = canvas.Find("TopBar");
        Loc("Label", Build.Button("SettingsButton", topBar, flow.ShowSettingsDialog).transform, 21);
        Loc("Label", Build.Button("ProfileButton", topBar, flow.ShowProfilePageDialog).transform, 22);
        CardDeckDesignController deck = Build.Obj<CardDeckDesignController>("CardDeckDesign", canvas);
        deck.cardMainMaterials = GameAssets.cardMaterials;
        flow.dialogsController.dialogs[23].GetComponentInChildren<LanguageDialog>(true).languageChangedEvent.AddListener(deck.LanguageChanged);
    }

    static Button OptionButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, int id)
    {
        Button b = Build.Button(name, parent, onClick);
        Loc("Label", b.transform, id);
        return b;
    }

    /// <summary>A caption and its value label (the value set by the dialog's code).</summary>
    static Text InfoRow(string name, Transform parent, int id, string value = "")
    {
        if (id < 0) Label(name + "Label", parent).text = name; else Loc(name + "Label", parent, id);
        Text text = Label(name, parent);
        text.text = value;
        return text;
    }

    static GameObject[] BlankIcons(string name, Transform parent) { return Enumerable.Range(0, 3).Select(k => Build.Obj(name + k, parent, false)).ToArray(); }

    static partial void Dialog2(GameObject content)
    {
        KnowTheRulesDialog d = content.GetComponent<KnowTheRulesDialog>();
        d.message1 = Loc("Message1", content.transform, 53).gameObject;
        d.message2 = Loc("Message2", content.transform, 54).gameObject;
        d.message2.SetActive(false);
        d.yesButton = OptionButton("YesButton", content.transform, d.UserClickedYes, 2).gameObject;
        d.noButton = OptionButton("NoButton", content.transform, d.UserClickedNo, 3).gameObject;
    }

    static partial void Dialog3(GameObject content)
    {
        Loc("Title", content.transform, 55);
        Loc("Rules", content.transform, 56);
        CloseButton(content).onClick.AddListener(content.GetComponent<ShortRulesDialog>().RulesClosed);
    }

    static partial void Dialog14(GameObject content)
    {
        ProfilePageDialog d = content.GetComponent<ProfilePageDialog>();
        Transform t = content.transform;
        d.levelSettings = GameAssets.levelSettings;
        d.userSettings = GameAssets.userSettings;
        Loc("Title", t, 22);
        d.avatarImage = Build.Obj<Image>("Avatar", t);
        d.playerName = Label("PlayerName", t);
        d.countryFlagImage = Build.Obj<Image>("Flag", t);
        d.countryName = Label("Country", t);
        d.levelNumberText = InfoRow("Level", t, 31);
        d.fillImage = Build.Obj<Image>("XpFill", t);
        d.xpText = Label("Xp", t);
        d.totalWins = InfoRow("Wins", t, 40);
        d.winRate = InfoRow("WinRate", t, SettingsText + 6);
        d.bestWinStrike = InfoRow("BestWinStreak", t, SettingsText + 7);
        d.coinsCollected = InfoRow("CoinsCollected", t, 32);
        d.diamondsCollected = InfoRow("DiamondsCollected", t, 33);
        d.timeSpentInGame = InfoRow("TimeInGame", t, 43);
        CloseButton(content);
    }

    static partial void Dialog16(GameObject content)
    {
        SettingsDialog d = content.GetComponent<SettingsDialog>();
        Transform t = content.transform;
        MainSceneFlowControll flow = content.transform.root.GetComponentInChildren<MainSceneFlowControll>(true);
        Loc("Title", t, 21);
        int[] tabTexts = { 21, 120, SettingsText };
        string[] tabs = { "Settings", "Social", "Support" };
        d.enabledSections = new GameObject[3]; d.disabledSections = new GameObject[3]; d.sectionsHolders = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            Transform tab = Build.Button(tabs[i] + "Tab", t, d.SectionClicked, i).transform;
            Loc("Label", tab, tabTexts[i]);
            d.enabledSections[i] = Build.Obj("Selected", tab);
            d.disabledSections[i] = Build.Obj("Unselected", tab);
            d.sectionsHolders[i] = Build.Obj(tabs[i] + "Section", t);
        }
        d.settingsTab = d.enabledSections[0].transform.parent.gameObject;
        d.socialTab = d.enabledSections[1].transform.parent.gameObject;
        d.supportTab = d.enabledSections[2].transform.parent.gameObject;

        Transform s = d.sectionsHolders[0].transform;
        Transform sound = OptionButton("SoundButton", s, d.ToggleSound, 115).transform;
        d.soundOn = Build.Obj("SoundOnIcon", sound); d.soundOff = Build.Obj("SoundOffIcon", sound);
        d.soundOnText = Loc("On", sound, 16).gameObject; d.soundOffText = Loc("Off", sound, 17).gameObject;
        Transform music = OptionButton("MusicButton", s, d.ToggleMusic, 116).transform;
        d.musicOn = Build.Obj("MusicOnIcon", music); d.musicOff = Build.Obj("MusicOffIcon", music);
        d.musicOnText = Loc("On", music, 16).gameObject; d.musicOffText = Loc("Off", music, 17).gameObject;
        Transform notif = OptionButton("NotificationsButton", s, d.ToggleNotifications, 117).transform;
        d.notifOn = Loc("On", notif, 16).gameObject; d.notifOff = Loc("Off", notif, 17).gameObject;
        Transform lang = OptionButton("LanguageButton", s, flow.ShowLanguagesDialog, 74).transform;
        d.languages = GameAssets.languages.ToList();
        d.langSprite = Build.Obj<Image>("Flag", lang);
        d.langText = Label("Language", lang);
        Loc("AccountLabel", s, 124);
        d.connectButton = OptionButton("ConnectButton", s, d.ConnectButtonClicked, 14).gameObject;
        d.iconsForConnectButton = BlankIcons("Icon", d.connectButton.transform);
        d.disconnectButton = OptionButton("DisconnectButton", s, d.DisconnectButtonClicked, 15).gameObject;
        d.iconsForDisconnectButton = BlankIcons("Icon", d.disconnectButton.transform);
        OptionButton("PrivacyButton", s, d.PrivacyPolicy, 118);
        OptionButton("RateUsButton", s, d.RateUs, 119);
        OptionButton("MoreGamesButton", s, d.MoreGames, SettingsText + 2);
        OptionButton("HowToPlayButton", s, d.HowToPlay, SettingsText + 1).onClick.AddListener(flow.ShowShortRulesDialog);

        string[] social = { "Facebook", "Instagram", "Twitter", "VK", "Telegram", "Viber", "Line" };
        d.listForButtons = social.Select(n => (CheckExternalApps.appList)System.Enum.Parse(typeof(CheckExternalApps.appList), n)).ToArray();
        d.socialButtons = social.Select((n, i) => Build.Button<int>(n + "Button", d.sectionsHolders[1].transform, d.SocialButtonClicked, i).gameObject).ToArray();
        foreach (GameObject b in d.socialButtons) Label("Label", b.transform).text = b.name.Replace("Button", "");

        Transform info = d.sectionsHolders[2].transform;
        d.infoTexts = new[] { InfoRow("Device", info, 123, "*#*"), InfoRow("OS", info, -1, "*#*"), Label("Info2", info), InfoRow("PlayerID", info, 122, "*#*"), InfoRow("Version", info, 121, "*#*") };
        OptionButton("CopyButton", info, d.CopyDetailsClicked, SettingsText + 4);
        OptionButton("ContactSupportButton", info, d.ContactSupportClicked, SettingsText + 5);
        OptionButton("LegalButton", info, flow.ShowLegalSupportDialog, SettingsText + 3);
        CloseButton(content);
        d.waitOverlay = Loc("WaitOverlay", t, 19).gameObject;
        d.waitOverlay.SetActive(false);
    }

    static partial void Dialog23(GameObject content)
    {
        LanguageDialog d = content.GetComponent<LanguageDialog>();
        Loc("Title", content.transform, 74);
        d.languages = GameAssets.languages.ToList();
        d.buttonsImages = GameAssets.languages.Select((l, i) =>
        {
            Image button = Build.Button<int>(l.name + "Button", content.transform, d.ChangeLanguage, i).gameObject.AddComponent<Image>();
            Label("Label", Build.Obj<Image>("Frame", button.transform).transform);
            return button;
        }).ToArray();
        OptionButton("CloseButton", content.transform, d.CloseDialog, 1);
    }

    static partial void Dialog24(GameObject content)
    {
        LegalAndSupportDialog d = content.GetComponent<LegalAndSupportDialog>();
        Loc("Title", content.transform, SettingsText + 3);
        OptionButton("PrivacyButton", content.transform, d.PrivacyPolicy, 75);
        OptionButton("FAQButton", content.transform, d.FAQ, 76);
        OptionButton("CreditsButton", content.transform, d.Credits, 77);
        OptionButton("AboutButton", content.transform, d.AboutDeveloper, 78);
        OptionButton("CloseButton", content.transform, d.CloseDialog, 1);
    }

    static partial void Dialog26(GameObject content)
    {
        QuitDialog d = content.GetComponent<QuitDialog>();
        d.playerSettings = GameAssets.userSettings;
        Loc("Title", content.transform, 79);
        OptionButton("QuitButton", content.transform, d.QuitGame, 2);
        OptionButton("NoButton", content.transform, content.transform.parent.parent.GetComponent<Dialogs>().CloseDialog, 3);
    }

    static partial void Dialog38(GameObject content)
    {
        Rate1Dialog d = content.GetComponent<Rate1Dialog>();
        Loc("Title", content.transform, 105);
        OptionButton("YesButton", content.transform, d.YesButtonClicked, 2);
        OptionButton("NoButton", content.transform, d.NoButtonClicked, 3);
    }

    static partial void Dialog39(GameObject content)
    {
        RateYesDialog d = content.GetComponent<RateYesDialog>();
        Loc("Message", content.transform, 106);
        OptionButton("RateButton", content.transform, d.RateButtonClicked, 107);
        OptionButton("CloseButton", content.transform, d.CloseButtonClicked, 1);
    }

    static partial void Dialog40(GameObject content)
    {
        RateNoDialog d = content.GetComponent<RateNoDialog>();
        Loc("Message", content.transform, 108);
        InputField field = Build.Obj<InputField>("FeedbackInput", content.transform);
        field.textComponent = d.feedbackText = Label("Text", field.transform);
        OptionButton("SendButton", content.transform, d.SendFeedbackButtonClicked, 109);
        OptionButton("CloseButton", content.transform, d.CloseButtonClicked, 1);
    }
}

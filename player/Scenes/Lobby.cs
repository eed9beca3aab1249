// Scene 2: the lobby. Its dialogs are built from the table below in DialogsController's index order;
// each dialog is "<Name>" (Dialogs, DialogScript) / "Holder" (Animator, FullDialogHolderController) /
// "Content" (the dialog's own script, two levels below the Dialogs object as the dialogs' code expects).
// A dialog's contents are added by `static partial void DialogN(GameObject content)`, written in the
// file of its area; a dialog without one gets only blank placeholders (Build.FillBlanks).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static readonly (string name, Type script)[] lobbyDialogs =
    {
        ("Dialog0", null), ("Dialog1", null), ("KnowTheRulesDialog", typeof(KnowTheRulesDialog)), ("ShortRulesDialog", typeof(ShortRulesDialog)),
        ("DailyBonusDialog", typeof(DailyBonusRetentionDialog)), ("FourHoursBonusDialog", null), ("PiggyBankDialog", typeof(PiggyBankDialog)),
        ("GamesPlayedDialog", null), ("DailyQuestDialog", null), ("ShopDialog", typeof(ShopDialog)), ("PreGameplayDialog", typeof(PreGameplayDialog)),
        ("Dialog11", null), ("TopUpMissingCoinsDialog", typeof(TopUpMissingCoinsDialog)), ("TopUpMissingDiamondsDialog", typeof(TopUpMissingDiamondsDialog)),
        ("ProfilePageDialog", typeof(ProfilePageDialog)), ("MiniGameDialog", null), ("SettingsDialog", typeof(SettingsDialog)), ("Dialog17", null),
        ("PreSpinDialog", typeof(PreSpinDialog)), ("SpecialOfferDialog", null), ("ConnectionLostDialog", typeof(ConnectionLostDialog)),
        ("LevelUpDialog", null), ("AchievementsDialog", typeof(AchievementsDialog)), ("LanguageDialog", typeof(LanguageDialog)),
        ("LegalAndSupportDialog", typeof(LegalAndSupportDialog)), ("Dialog25", null), ("QuitDialog", typeof(QuitDialog)),
        ("SocialOptionsDialog", typeof(SocialOptionsDialog)), ("SocialLogInFormDialog", typeof(SocialLogInFormDialog)),
        ("SocialSignUpFormDialog", typeof(SocialSignUpFormDialog)), ("SocialRecoverFormDialog", typeof(SocialRecoverFormDialog)),
        ("LogInAsGuestDialog", typeof(LogInAsGuestDialog)), ("LogInLoaderDialog", typeof(LogInLoaderDialog)), ("FakeLoaderDialog", typeof(FakeLoaderDialog)),
        ("PreFreePassDialog", typeof(PreFreePassDialog)), ("LockedRoomDialog", null), ("ChooseProgressDialog", typeof(ChooseProgressDialog)),
        ("WelcomeBackDialog", typeof(WelcomeBackDialog)), ("Rate1Dialog", typeof(Rate1Dialog)), ("RateYesDialog", typeof(RateYesDialog)),
        ("RateNoDialog", typeof(RateNoDialog)), ("LastWeekResultsDialog", typeof(LastWeekResultsDialog)), ("WinMatchesDialog", null),
        ("WatchPromotionDialog", typeof(WatchPromotionDialog)),
    };

    static void Lobby()
    {
        Transform canvas = Build.Obj("LobbyCanvas").transform;
        MainSceneFlowControll flow = Build.Obj<MainSceneFlowControll>("MainSceneFlowControll", canvas);
        ScreensController screens = Build.Obj<ScreensController>("Screens", canvas);
        screens.screens = new[] { "PreMainScreen", "MainScreen", "WheelScreen" }.Select(n => Build.Obj<Screens>(n, screens.transform, false)).ToArray();

        ScrollRect scroll = Build.Obj<ScrollRect>("Rooms", screens.screens[1].transform);
        PanCameraController pan = scroll.gameObject.AddComponent<PanCameraController>();
        pan.myScrollRect = scroll;
        pan.roomsSettings = GameAssets.rooms;
        pan.scrollBlocker = Build.Obj("ScrollBlocker", scroll.transform);
        scroll.onValueChanged.AddListener(v => pan.OnValueChanged());
        pan.effectsObjects = Enumerable.Range(0, 8).Select(i => Room(i, scroll.transform, flow)).ToArray();

        Transform topBar = Build.Obj("TopBar", canvas).transform;
        Balances(topBar);
        ShopSectionController shopSection = Build.Obj<ShopSectionController>("ShopSection", topBar);
        shopSection.notificationIco = Build.Obj("NotificationIcon", shopSection.transform, false);
        flow.leaderboardObject = Build.Obj("Leaderboard", canvas, false);
        LeaderbordController leaderboard = Build.Obj<LeaderbordController>("LeaderbordController", canvas);
        leaderboard.peopleAroundPlayer = GameAssets.peopleAroundPlayer;
        leaderboard.first100Players = GameAssets.first100Players;
        ScriptableText[] days = Enumerable.Range(153, 7).Select(GameAssets.Text).ToArray();
        leaderboard.textKontainerDays1 = days[0]; leaderboard.textKontainerDays2 = days[1]; leaderboard.textKontainerDays3 = days[2];
        leaderboard.textKontainerDays4 = days[3]; leaderboard.textKontainerDays5 = days[4]; leaderboard.textKontainerDays6 = days[5];
        leaderboard.textKontainerDays7 = days[6];
        leaderboard.textKontainerHours = GameAssets.Text(160);
        leaderboard.textKontainerMinutes = GameAssets.Text(161);
        leaderboard.leaderboardButton = Build.Button("LeaderboardButton", topBar, flow.ShowLeaderboardDialog, false).gameObject;
        Loc("Label", leaderboard.leaderboardButton.transform, 23);
        leaderboard.timeLeftText = Label("TimeLeft", leaderboard.leaderboardButton.transform);
        leaderboard.stickyController = Build.Obj<CustomStickyContent>("LeaderboardList", flow.leaderboardObject.transform);
        MainOverlayController overlay = Build.Obj<MainOverlayController>("MainOverlay", canvas);
        overlay.balanceOverlay = Build.Obj("BalanceOverlay", overlay.transform, false);
        Balances(overlay.balanceOverlay.transform);

        DialogsController dialogs = Build.Obj<DialogsController>("Dialogs", canvas);
        dialogs.dimObject = Build.Obj("Dim", dialogs.transform);
        dialogs.dimObject.AddComponent<Animator>();
        dialogs.dimObject.AddComponent<MainDimController>();
        dialogs.dialogs = lobbyDialogs.Select((d, i) => Dialog(i, d.name, d.script, dialogs.transform)).ToArray();

        flow.screensController = screens;
        flow.dialogsController = dialogs;
        flow.userSettings = GameAssets.userSettings;
        flow.roomsSettings = GameAssets.rooms;
        flow.panCameraController = pan;
        flow.firebaseConfigSo = GameAssets.firebaseConfig;
        flow.diamondsInApps = GameAssets.diamondsInApps;
        flow.shopDialog = dialogs.dialogs[9].GetComponentInChildren<ShopDialog>(true);
        flow.firstHandCasino = Build.Obj("FirstHandCasino", screens.screens[1].transform, false);
        flow.freePassObject = Build.Obj("FreePass", pan.effectsObjects[7].transform);
        Loc("Label", flow.freePassObject.transform, 29);
        flow.waitBackground = Build.Obj("WaitBackground", canvas, false);
        flow.playfabWaitingLoader = Build.Obj("PlayfabWaitingLoader", canvas, false);
        Loc("Label", flow.playfabWaitingLoader.transform, 19);
        flow.behindSplash = Build.Obj("BehindSplash", canvas);
        flow.forwardSplash = Build.Obj("ForwardSplash", canvas, false);
        LobbyAccounts(canvas, flow); LobbySettings(canvas, flow); LobbyEconomy(canvas, flow);
        LobbyBonuses(canvas, flow); LobbyLeaderboard(canvas, flow); LobbyServices(canvas, flow);
        Build.FillBlanks(canvas.gameObject);
    }

    // The lobby's objects outside the dialogs, written in the file of each area.
    static partial void LobbyAccounts(Transform canvas, MainSceneFlowControll flow); static partial void LobbySettings(Transform canvas, MainSceneFlowControll flow);
    static partial void LobbyEconomy(Transform canvas, MainSceneFlowControll flow); static partial void LobbyBonuses(Transform canvas, MainSceneFlowControll flow);
    static partial void LobbyLeaderboard(Transform canvas, MainSceneFlowControll flow); static partial void LobbyServices(Transform canvas, MainSceneFlowControll flow);

    /// <summary>A room of the carousel: SetRoomData's children in the order it tints them (0 and 8 sprites,
    /// 3 the title), its effects and the Button that opens the room.</summary>
    static ToogleEffectsObject Room(int index, Transform parent, MainSceneFlowControll flow)
    {
        Transform room = Build.Obj("Room" + index, parent).transform;
        SetRoomData data = room.gameObject.AddComponent<SetRoomData>();
        data.roomSettings = GameAssets.rooms[index];
        Build.Obj<SpriteRenderer>("Building", room);
        data.coinIco = Build.Obj<SpriteRenderer>("CoinIcon", room).gameObject;
        data.diamondIco = Build.Obj<SpriteRenderer>("DiamondIcon", room).gameObject;
        TextMesh title = Build.Obj<TextMesh>("Title", room);
        title.font = GameAssets.standardFontBig;
        title.gameObject.AddComponent<MeshRenderer>();
        title.gameObject.AddComponent<LocalizeMe>().textKontainer = GameAssets.Text(45 + index);
        TextMesh[] meshes = new[] { "Prize", "Prize2", "Xp", "Xp2" }.Select(n => Build.Obj<TextMesh>(n, room)).ToArray();
        Build.Obj<SpriteRenderer>("Sign", room);
        data.prizeTextMesh1 = meshes[0]; data.prizeTextMesh2 = meshes[1];
        data.xpTextMesh1 = meshes[2]; data.xpTextMesh2 = meshes[3];
        data.peopleTextMesh1 = Build.Obj<TextMesh>("Players", room);
        data.peopleTextMesh2 = Build.Obj<TextMesh>("Players2", room);
        ToogleEffectsObject effects = room.gameObject.AddComponent<ToogleEffectsObject>();
        effects.roomIndex = index;
        effects.roomDataSetter = data;
        effects.effectsController = Build.Obj("Effects", room);
        effects.closedSign = Build.Obj("ClosedSign", room, false);
        Loc("Label", effects.closedSign.transform, 38);
        Build.Button("RoomButton" + index, room, flow.ShowPreGameplayDialog, index);
        return effects;
    }

    static void Balances(Transform parent)
    {
        Loc("Coins", parent, 32);
        Label("CoinsAmount", parent).gameObject.AddComponent<CoinsTextListener>();
        Loc("Diamonds", parent, 33);
        Label("DiamondsAmount", parent).gameObject.AddComponent<DiamondsTextListener>();
    }

    static Dialogs Dialog(int index, string name, Type script, Transform parent)
    {
        Dialogs dialog = Build.Obj<Dialogs>(name, parent, false);
        dialog.controllDim = true;
        dialog.gameObject.AddComponent<DialogScript>();
        GameObject holder = Build.Obj("Holder", dialog.transform);
        Build.Event(holder.AddComponent<Animator>(), "CloseDialog", 0.3f, "DialogDidClose");
        holder.AddComponent<FullDialogHolderController>();
        GameObject content = Build.Obj("Content", holder.transform);
        if (script != null) content.AddComponent(script);
        FillDialog(index, content);
        return dialog;
    }

    /// <summary>A "CloseButton" that closes the dialog the content belongs to.</summary>
    internal static Button CloseButton(GameObject content)
    {
        Button close = Build.Button("CloseButton", content.transform, content.transform.parent.parent.GetComponent<Dialogs>().CloseDialog);
        Loc("Label", close.transform, 1);
        return close;
    }

    /// <summary>A label showing interface text `id` (Localization/Interface), refreshed by LocalizeMe when the language changes.</summary>
    internal static Text Loc(string name, Transform parent, int id, bool big = false)
    {
        Text text = Build.Label(name, parent);
        text.font = big ? GameAssets.standardFontBig : GameAssets.standardFont;
        text.gameObject.AddComponent<LocalizeMe>().textKontainer = GameAssets.Text(id);
        return text;
    }

    /// <summary>A plain label (set by the dialog's code) with the standard font.</summary>
    internal static Text Label(string name, Transform parent)
    {
        Text text = Build.Label(name, parent);
        text.font = GameAssets.standardFont;
        return text;
    }

    static void FillDialog(int i, GameObject c)
    {
        switch (i)
        {
            case 0: Dialog0(c); break; case 1: Dialog1(c); break; case 2: Dialog2(c); break; case 3: Dialog3(c); break;
            case 4: Dialog4(c); break; case 5: Dialog5(c); break; case 6: Dialog6(c); break; case 7: Dialog7(c); break;
            case 8: Dialog8(c); break; case 9: Dialog9(c); break; case 10: Dialog10(c); break; case 11: Dialog11(c); break;
            case 12: Dialog12(c); break; case 13: Dialog13(c); break; case 14: Dialog14(c); break; case 15: Dialog15(c); break;
            case 16: Dialog16(c); break; case 17: Dialog17(c); break; case 18: Dialog18(c); break; case 19: Dialog19(c); break;
            case 20: Dialog20(c); break; case 21: Dialog21(c); break; case 22: Dialog22(c); break; case 23: Dialog23(c); break;
            case 24: Dialog24(c); break; case 25: Dialog25(c); break; case 26: Dialog26(c); break; case 27: Dialog27(c); break;
            case 28: Dialog28(c); break; case 29: Dialog29(c); break; case 30: Dialog30(c); break; case 31: Dialog31(c); break;
            case 32: Dialog32(c); break; case 33: Dialog33(c); break; case 34: Dialog34(c); break; case 35: Dialog35(c); break;
            case 36: Dialog36(c); break; case 37: Dialog37(c); break; case 38: Dialog38(c); break; case 39: Dialog39(c); break;
            case 40: Dialog40(c); break; case 41: Dialog41(c); break; case 42: Dialog42(c); break; case 43: Dialog43(c); break;
        }
    }

    static partial void Dialog0(GameObject content); static partial void Dialog1(GameObject content); static partial void Dialog2(GameObject content);
    static partial void Dialog3(GameObject content); static partial void Dialog4(GameObject content); static partial void Dialog5(GameObject content);
    static partial void Dialog6(GameObject content); static partial void Dialog7(GameObject content); static partial void Dialog8(GameObject content);
    static partial void Dialog9(GameObject content); static partial void Dialog10(GameObject content); static partial void Dialog11(GameObject content);
    static partial void Dialog12(GameObject content); static partial void Dialog13(GameObject content); static partial void Dialog14(GameObject content);
    static partial void Dialog15(GameObject content); static partial void Dialog16(GameObject content); static partial void Dialog17(GameObject content);
    static partial void Dialog18(GameObject content); static partial void Dialog19(GameObject content); static partial void Dialog20(GameObject content);
    static partial void Dialog21(GameObject content); static partial void Dialog22(GameObject content); static partial void Dialog23(GameObject content);
    static partial void Dialog24(GameObject content); static partial void Dialog25(GameObject content); static partial void Dialog26(GameObject content);
    static partial void Dialog27(GameObject content); static partial void Dialog28(GameObject content); static partial void Dialog29(GameObject content);
    static partial void Dialog30(GameObject content); static partial void Dialog31(GameObject content); static partial void Dialog32(GameObject content);
    static partial void Dialog33(GameObject content); static partial void Dialog34(GameObject content); static partial void Dialog35(GameObject content);
    static partial void Dialog36(GameObject content); static partial void Dialog37(GameObject content); static partial void Dialog38(GameObject content);
    static partial void Dialog39(GameObject content); static partial void Dialog40(GameObject content); static partial void Dialog41(GameObject content);
    static partial void Dialog42(GameObject content); static partial void Dialog43(GameObject content);

    // ---- the dialogs the launch, the guest login and the lobby's navigation use ----

    /// <summary>Room entry: the room's title, fee and reward.</summary>
    static partial void Dialog10(GameObject content)
    {
        PreGameplayDialog d = content.GetComponent<PreGameplayDialog>();
        Loc("Title", content.transform, 65);
        d.roomSettings = GameAssets.rooms;
        d.roomNameTexts = Enumerable.Range(0, 8).Select(i => Loc("RoomName" + i, content.transform, 45 + i).gameObject).ToArray();
        Loc("EntryLabel", content.transform, 36);
        d.enterText = Label("Entry", content.transform);
        Loc("PrizeLabel", content.transform, 34);
        d.rewardText = Label("Prize", content.transform);
        d.normalButton = Build.Button("PlayButton", content.transform, d.PlayButtonClicked).gameObject;
        Loc("Label", d.normalButton.transform, 6);
        d.freePassButton = Build.Button("FreePassButton", content.transform, content.transform.root.GetComponentInChildren<MainSceneFlowControll>().ShowPreFreePassDialog, false).gameObject;
        Loc("Label", d.freePassButton.transform, 29);
        CloseButton(content);
    }

    static partial void Dialog20(GameObject content)
    {
        ConnectionLostDialog d = content.GetComponent<ConnectionLostDialog>();
        Loc("Title", content.transform, 71);
        Loc("Message", content.transform, 72);
        Loc("Label", Build.Button("TryAgainButton", content.transform, d.TryAgain).transform, 9);
    }

    /// <summary>Log-in benefits (a guest's second session): the social account or go on as a guest.</summary>
    static partial void Dialog31(GameObject content)
    {
        LogInAsGuestDialog d = content.GetComponent<LogInAsGuestDialog>();
        d.warningText = Loc("Message", content.transform, 100);
        d.iconsForButton = AccountIcons(Build.Button("AccountButton", content.transform, d.LogInWithFB).transform);
        d.accountTypeTexts = d.iconsForButton.Select(icon => icon.transform.GetChild(0).GetComponent<Text>()).ToArray();
        Loc("Label", Build.Button("GuestButton", content.transform, d.LogInAsGuest).transform, 87);
    }

    /// <summary>The first log-in screen. It has no closing animation: the lobby's entry reads its
    /// logInDialogActive flag on the frame after it closes.</summary>
    static partial void Dialog32(GameObject content)
    {
        LogInLoaderDialog d = content.GetComponent<LogInLoaderDialog>();
        content.transform.parent.parent.GetComponent<Dialogs>().playAnimation = false;
        Loc("Title", content.transform, 80);
        d.iconsForButton = AccountIcons(Build.Button("AccountButton", content.transform, d.LogInWithAccount).transform);
        d.guestButton = Build.Button("GuestButton", content.transform, d.LogInAsGuest, false).gameObject;
        Loc("Label", d.guestButton.transform, 87);
    }

    /// <summary>The log-in dialogs' account button icons: 0 VK, 1 Facebook, 2 e-mail (inactive until the dialog picks one).</summary>
    internal static GameObject[] AccountIcons(Transform button)
    {
        return new[] { 89, 88, 90 }.Select((id, k) =>
        {
            GameObject icon = Build.Obj("Icon" + k, button, false);
            Loc("Label", icon.transform, id);
            return icon;
        }).ToArray();
    }

    static partial void Dialog35(GameObject content)
    {
        Loc("Title", content.transform, 37);
        Loc("Message", content.transform, 102);
        CloseButton(content);
    }
}

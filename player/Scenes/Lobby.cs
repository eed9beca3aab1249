// Scene 2: the lobby. Its dialogs are built from the table below in DialogsController's index order;
// each dialog is "<Name>" (Dialogs, DialogScript) / "Holder" (Animator, FullDialogHolderController) /
// "Content" (the dialog's own script, two levels below the Dialogs object as the dialogs' code expects).
// A dialog's contents are added by its fill, `DialogN(GameObject content)` in the file of its area;
// a dialog without one gets only blank placeholders (Build.FillBlanks).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// The array index is the dialog's index in DialogsController, and each fill DialogN sits at
    /// index N. The 44 entries run from 0 to 43. Code reads dialogs[9] (Shop) and dialogs[23]
    /// (Language) by index, so inserting or removing an entry shifts every later one. A null script
    /// leaves Content without a script, and a null fill leaves it unfilled.
    /// </summary>
    static readonly (string name, Type script, Action<GameObject> fill)[] lobbyDialogs =
    {
        ("Dialog0", null, null), ("Dialog1", null, null), ("KnowTheRulesDialog", typeof(KnowTheRulesDialog), Dialog2),
        ("ShortRulesDialog", typeof(ShortRulesDialog), Dialog3), ("DailyBonusDialog", typeof(DailyBonusRetentionDialog), Dialog4),
        ("FourHoursBonusDialog", null, Dialog5), ("PiggyBankDialog", typeof(PiggyBankDialog), Dialog6), ("GamesPlayedDialog", null, Dialog7),
        ("DailyQuestDialog", null, Dialog8), ("ShopDialog", typeof(ShopDialog), Dialog9), ("PreGameplayDialog", typeof(PreGameplayDialog), Dialog10),
        ("Dialog11", null, null), ("TopUpMissingCoinsDialog", typeof(TopUpMissingCoinsDialog), Dialog12),
        ("TopUpMissingDiamondsDialog", typeof(TopUpMissingDiamondsDialog), Dialog13), ("ProfilePageDialog", typeof(ProfilePageDialog), Dialog14),
        ("MiniGameDialog", null, null), ("SettingsDialog", typeof(SettingsDialog), Dialog16), ("Dialog17", null, null),
        ("PreSpinDialog", typeof(PreSpinDialog), Dialog18), ("SpecialOfferDialog", null, Dialog19),
        ("ConnectionLostDialog", typeof(ConnectionLostDialog), Dialog20), ("LevelUpDialog", null, Dialog21),
        ("AchievementsDialog", typeof(AchievementsDialog), null), ("LanguageDialog", typeof(LanguageDialog), Dialog23),
        ("LegalAndSupportDialog", typeof(LegalAndSupportDialog), Dialog24), ("Dialog25", null, null), ("QuitDialog", typeof(QuitDialog), Dialog26),
        ("SocialOptionsDialog", typeof(SocialOptionsDialog), Dialog27), ("SocialLogInFormDialog", typeof(SocialLogInFormDialog), Dialog28),
        ("SocialSignUpFormDialog", typeof(SocialSignUpFormDialog), Dialog29), ("SocialRecoverFormDialog", typeof(SocialRecoverFormDialog), Dialog30),
        ("LogInAsGuestDialog", typeof(LogInAsGuestDialog), Dialog31), ("LogInLoaderDialog", typeof(LogInLoaderDialog), Dialog32),
        ("FakeLoaderDialog", typeof(FakeLoaderDialog), Dialog33), ("PreFreePassDialog", typeof(PreFreePassDialog), Dialog34),
        ("LockedRoomDialog", null, Dialog35), ("ChooseProgressDialog", typeof(ChooseProgressDialog), Dialog36),
        ("WelcomeBackDialog", typeof(WelcomeBackDialog), Dialog37), ("Rate1Dialog", typeof(Rate1Dialog), Dialog38),
        ("RateYesDialog", typeof(RateYesDialog), Dialog39), ("RateNoDialog", typeof(RateNoDialog), Dialog40),
        ("LastWeekResultsDialog", typeof(LastWeekResultsDialog), Dialog41), ("WinMatchesDialog", null, null),
        ("WatchPromotionDialog", typeof(WatchPromotionDialog), Dialog43),
    };

    /// <summary>
    /// Build order matters. Screens, rooms, the top bar, the leaderboard objects, the overlay and
    /// the dialogs come first. Then the flow fields are set, then the four area builders run, and
    /// FillBlanks comes last so that it sees every object.
    /// </summary>
    static void Lobby()
    {
        Transform canvas = Build.Obj("LobbyCanvas").transform;
        MainSceneFlowControll flow = Build.Obj<MainSceneFlowControll>("MainSceneFlowControll", canvas);
        ScreensController screens = Build.Obj<ScreensController>("Screens", canvas);
        // The screens are 0 PreMain, 1 Main and 2 Wheel, all created inactive. The rooms and
        // FirstHandCasino go under index 1.
        screens.screens = new[] { "PreMainScreen", "MainScreen", "WheelScreen" }.Select(n => Build.Obj<Screens>(n, screens.transform, false)).ToArray();

        ScrollRect scroll = Build.Obj<ScrollRect>("Rooms", screens.screens[1].transform);
        PanCameraController pan = scroll.gameObject.AddComponent<PanCameraController>();
        pan.myScrollRect = scroll;
        pan.roomsSettings = GameAssets.rooms;
        pan.scrollBlocker = Build.Obj("ScrollBlocker", scroll.transform);
        // The scroll value is discarded; PanCameraController.OnValueChanged takes no argument.
        scroll.onValueChanged.AddListener(v => pan.OnValueChanged());
        // The rooms stand 100 apart on a view 700 wide, close to the room positions PanCameraController snaps to.
        scroll.GetComponent<RectTransform>().sizeDelta = new Vector2(700f, 100f);
        EventTrigger trigger = scroll.gameObject.AddComponent<EventTrigger>();
        // Entry 0 is PointerDown and entry 1 is PointerUp. The callbacks below are attached by
        // these indices, so the Add order must stay the same.
        trigger.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerDown });
        trigger.triggers.Add(new EventTrigger.Entry { eventID = EventTriggerType.PointerUp });
        trigger.triggers[0].callback.AddListener(e => pan.DragStarted());
        trigger.triggers[1].callback.AddListener(e => pan.DragEnded());
        // Makes eight rooms, with effectsObjects[i] being room i. Room reads
        // GameAssets.rooms[index] for index 0 to 7, so rooms needs at least eight entries. Room 7
        // later receives the FreePass object.
        pan.effectsObjects = Enumerable.Range(0, 8).Select(i => Room(i, scroll.transform, flow)).ToArray();

        Transform topBar = Build.Obj("TopBar", canvas).transform;
        Balances(topBar);
        ShopSectionController shopSection = Build.Obj<ShopSectionController>("ShopSection", topBar);
        shopSection.notificationIco = Build.Obj("NotificationIcon", shopSection.transform, false);
        // The leaderboard screen starts inactive; LobbyLeaderboard fills it later.
        flow.leaderboardObject = Build.Obj("Leaderboard", canvas, false);
        LeaderbordController leaderboard = Build.Obj<LeaderbordController>("LeaderbordController", canvas);
        leaderboard.peopleAroundPlayer = GameAssets.peopleAroundPlayer;
        leaderboard.first100Players = GameAssets.first100Players;
        // Range(153, 7) yields 153 to 159, so days[0] = 153 becomes Days1 and days[6] = 159
        // becomes Days7. Hours and minutes follow as 160 and 161.
        ScriptableText[] days = Enumerable.Range(153, 7).Select(GameAssets.Text).ToArray();
        leaderboard.textKontainerDays1 = days[0]; leaderboard.textKontainerDays2 = days[1]; leaderboard.textKontainerDays3 = days[2];
        leaderboard.textKontainerDays4 = days[3]; leaderboard.textKontainerDays5 = days[4]; leaderboard.textKontainerDays6 = days[5];
        leaderboard.textKontainerDays7 = days[6];
        leaderboard.textKontainerHours = GameAssets.Text(160);
        leaderboard.textKontainerMinutes = GameAssets.Text(161);
        leaderboard.leaderboardButton = LabeledButton("LeaderboardButton", topBar, flow.ShowLeaderboardDialog, 23, false).gameObject;
        leaderboard.timeLeftText = Label("TimeLeft", leaderboard.leaderboardButton.transform);
        leaderboard.stickyController = Build.Obj<CustomStickyContent>("LeaderboardList", flow.leaderboardObject.transform);
        MainOverlayController overlay = Build.Obj<MainOverlayController>("MainOverlay", canvas);
        overlay.balanceOverlay = Build.Obj("BalanceOverlay", overlay.transform, false);
        // Balances runs twice, once for the top bar and once inside the balance overlay. Each copy
        // gets its own amount listeners.
        Balances(overlay.balanceOverlay.transform);

        DialogsController dialogs = Build.Obj<DialogsController>("Dialogs", canvas);
        dialogs.dimObject = Build.Obj("Dim", dialogs.transform);
        dialogs.dimObject.AddComponent<Animator>();
        dialogs.dimObject.AddComponent<MainDimController>();
        // Dialogs are built in table order, so dialogs.dialogs[i] is entry i of lobbyDialogs.
        dialogs.dialogs = lobbyDialogs.Select(d => Dialog(d.name, d.script, d.fill, dialogs.transform)).ToArray();

        flow.screensController = screens;
        flow.dialogsController = dialogs;
        flow.userSettings = GameAssets.userSettings;
        flow.roomsSettings = GameAssets.rooms;
        flow.panCameraController = pan;
        flow.firebaseConfigSo = GameAssets.firebaseConfig;
        flow.diamondsInApps = GameAssets.diamondsInApps;
        // The true argument finds the ShopDialog on dialog 9's Content even while it is inactive.
        flow.shopDialog = dialogs.dialogs[9].GetComponentInChildren<ShopDialog>(true);
        flow.firstHandCasino = Build.Obj("FirstHandCasino", screens.screens[1].transform, false);
        flow.freePassObject = Build.Obj("FreePass", pan.effectsObjects[7].transform);
        LocalizedLabel("Label", flow.freePassObject.transform, 29);
        flow.waitBackground = Build.Obj("WaitBackground", canvas, false);
        flow.playfabWaitingLoader = Build.Obj("PlayfabWaitingLoader", canvas, false);
        LocalizedLabel("Label", flow.playfabWaitingLoader.transform, 19);
        flow.behindSplash = Build.Obj("BehindSplash", canvas);
        flow.forwardSplash = Build.Obj("ForwardSplash", canvas, false);
        // LobbySettings must run first. It subscribes language listeners only on the components
        // that exist at that point, and it reads dialogs[23].
        LobbySettings(canvas, flow); LobbyEconomy(canvas, flow); LobbyBonuses(canvas, flow); LobbyLeaderboard(canvas, flow);
        // FillBlanks runs after every builder, so it sees all objects, and a dialog without a fill
        // gets only placeholders.
        Build.FillBlanks(canvas.gameObject);
    }

    /// <summary>A room of the carousel: SetRoomData's children in the order it tints them (0 and 8 sprites,
    /// 3 the title), its effects, the Button that opens the room, and its closed sign and title in a regular
    /// and a Russian version (ClosedCasinoSigns, CasinoTitlesController).</summary>
    static ToogleEffectsObject Room(int index, Transform parent, MainSceneFlowControll flow)
    {
        Transform room = Build.Obj("Room" + index, parent).transform;
        // Room 3, for example, sits at x = 300. This 100-unit spacing matches the spacing assumed
        // by the rooms view size set above.
        room.localPosition = new Vector3(100f * index, 0f, 0f);
        SetRoomData data = room.gameObject.AddComponent<SetRoomData>();
        data.roomSettings = GameAssets.rooms[index];
        // Creation order fixes the child indices: Building 0, CoinIcon 1, DiamondIcon 2, Title 3,
        // Prize to Xp2 4 to 7, Sign 8, then Players and Players2. Inserting a child before Sign
        // shifts the indices SetRoomData tints.
        Build.Obj<SpriteRenderer>("Building", room);
        data.coinIco = Build.Obj<SpriteRenderer>("CoinIcon", room).gameObject;
        data.diamondIco = Build.Obj<SpriteRenderer>("DiamondIcon", room).gameObject;
        TextMesh title = Build.Obj<TextMesh>("Title", room);
        title.font = GameAssets.standardFontBig;
        title.gameObject.AddComponent<MeshRenderer>();
        // The title uses text 45 + index, so ids 45 to 52 cover rooms 0 to 7. Dialog10 uses the
        // same ids for its room names.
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
        // ClosedCasinoSigns goes on the inactive closed sign. Its Board holds a regular and a
        // Russian label, both with text 38.
        Transform board = Build.Obj("Board", effects.closedSign.AddComponent<ClosedCasinoSigns>().transform).transform;
        LocalizedLabel("Label", board, 38);
        LocalizedLabel("RussianLabel", board, 38);
        // The room button passes its index to ShowPreGameplayDialog.
        Build.Button("RoomButton" + index, room, flow.ShowPreGameplayDialog, index);
        CasinoTitlesController titles = room.gameObject.AddComponent<CasinoTitlesController>();
        titles.regularTitles = new[] { title.gameObject };
        // The clone copies the finished title with its font, MeshRenderer and LocalizeMe, so it
        // must be made after those are set. It is renamed because Instantiate appends "(Clone)".
        titles.russianTitles = new[] { GameObject.Instantiate(title.gameObject, room) };
        titles.russianTitles[0].name = "RussianTitle";
        return effects;
    }

    static void Balances(Transform parent)
    {
        LocalizedLabel("Coins", parent, 32);
        Label("CoinsAmount", parent).gameObject.AddComponent<CoinsTextListener>();
        LocalizedLabel("Diamonds", parent, 33);
        Label("DiamondsAmount", parent).gameObject.AddComponent<DiamondsTextListener>();
    }

    static Dialogs Dialog(string name, Type script, Action<GameObject> fill, Transform parent)
    {
        // Per the hierarchy above, the holder's parent carries the Dialogs component. Content is
        // created under the holder, two levels below Dialogs, which is where DialogOf and Content
        // expect it.
        Transform holder = DialogHolder(name, parent);
        Dialogs dialog = holder.parent.GetComponent<Dialogs>();
        dialog.controllDim = true;
        dialog.gameObject.AddComponent<DialogScript>();
        GameObject content = Build.Obj("Content", holder);
        // The script is added before the fill runs, so the fill's GetComponent finds it. A fill
        // whose entry has a null script gets a Content without one.
        if (script != null) content.AddComponent(script);
        fill?.Invoke(content);
        return dialog;
    }

    /// <summary>
    /// DialogOf walks up Content, then Holder, then the dialog. Content() walks down through the
    /// first child twice, so Holder and Content must each stay the first child.
    /// </summary>
    static Dialogs DialogOf(GameObject content) { return content.transform.parent.parent.GetComponent<Dialogs>(); }
    static Transform Content(Dialogs dialog) { return dialog.transform.GetChild(0).GetChild(0); }

    static Button CloseButton(GameObject content) { return LabeledButton("CloseButton", content.transform, DialogOf(content).CloseDialog, 1); }

    // ---- the dialogs the launch, the guest login and the lobby's navigation use ----

    /// <summary>Room entry: the room's title, fee and reward.</summary>
    static void Dialog10(GameObject content)
    {
        PreGameplayDialog d = content.GetComponent<PreGameplayDialog>();
        LocalizedLabel("Title", content.transform, 65);
        d.roomSettings = GameAssets.rooms;
        // Uses the same text ids 45 to 52 as the rooms' titles, one per room index.
        d.roomNameTexts = Enumerable.Range(0, 8).Select(i => LocalizedLabel("RoomName" + i, content.transform, 45 + i).gameObject).ToArray();
        LocalizedLabel("EntryLabel", content.transform, 36);
        d.enterText = Label("Entry", content.transform);
        LocalizedLabel("PrizeLabel", content.transform, 34);
        d.rewardText = Label("Prize", content.transform);
        d.normalButton = LabeledButton("PlayButton", content.transform, d.PlayButtonClicked, 6).gameObject;
        d.freePassButton = LabeledButton("FreePassButton", content.transform, content.transform.root.GetComponentInChildren<MainSceneFlowControll>().ShowPreFreePassDialog, 29, false).gameObject;
        CloseButton(content);
    }

    static void Dialog20(GameObject content)
    {
        ConnectionLostDialog d = content.GetComponent<ConnectionLostDialog>();
        LocalizedLabel("Title", content.transform, 71);
        LocalizedLabel("Message", content.transform, 72);
        LabeledButton("TryAgainButton", content.transform, d.TryAgain, 9);
    }

    /// <summary>Log-in benefits (a guest's second session): the social account or go on as a guest.</summary>
    static void Dialog31(GameObject content)
    {
        LogInAsGuestDialog d = content.GetComponent<LogInAsGuestDialog>();
        d.warningText = LocalizedLabel("Message", content.transform, 100);
        d.iconsForButton = AccountIcons(Build.Button("AccountButton", content.transform, d.LogInWithFB).transform);
        // Each icon's first and only child is its label from AccountIcons, so GetChild(0) yields
        // that label's Text.
        d.accountTypeTexts = d.iconsForButton.Select(icon => icon.transform.GetChild(0).GetComponent<Text>()).ToArray();
        LabeledButton("GuestButton", content.transform, d.LogInAsGuest, 87);
    }

    /// <summary>The first log-in screen. It has no closing animation: the lobby's entry reads its
    /// logInDialogActive flag on the frame after it closes.</summary>
    static void Dialog32(GameObject content)
    {
        LogInLoaderDialog d = content.GetComponent<LogInLoaderDialog>();
        // This is the only dialog shown here that turns off the Dialogs animation; the summary
        // gives the reason.
        DialogOf(content).playAnimation = false;
        LocalizedLabel("Title", content.transform, 80);
        d.iconsForButton = AccountIcons(Build.Button("AccountButton", content.transform, d.LogInWithAccount).transform);
        d.guestButton = LabeledButton("GuestButton", content.transform, d.LogInAsGuest, 87, false).gameObject;
    }

    /// <summary>The log-in dialogs' account button icons: 0 VK, 1 Facebook, 2 e-mail (inactive until the dialog picks one).</summary>
    static GameObject[] AccountIcons(Transform button)
    {
        // The position k, not the id, sets the icon order: Icon0 gets 89, Icon1 gets 88 and Icon2
        // gets 90.
        return new[] { 89, 88, 90 }.Select((id, k) =>
        {
            GameObject icon = Build.Obj("Icon" + k, button, false);
            LocalizedLabel("Label", icon.transform, id);
            return icon;
        }).ToArray();
    }

    static void Dialog35(GameObject content)
    {
        LocalizedLabel("Title", content.transform, 37);
        LocalizedLabel("Message", content.transform, 102);
        CloseButton(content);
    }
}

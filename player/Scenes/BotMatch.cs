// Scene 4: the match against the bot. The table, then the match's controllers (DurakFakeGameManager
// deals 2 s after start), the two profiles, the chat, the turn clock, the Take / Pass / Give buttons,
// the in-match settings with the quit dialog, and the result dialogs.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// Ids handed to LocalizedLabel. ChatOptions labels its five buttons from the first five
    /// entries. HiddenMessages builds one hidden player message per entry, so option i and
    /// PlayerMessage i share an id. ChatOptions loops exactly five times, so this array needs at
    /// least five entries.
    /// </summary>
    static readonly int[] playerChatTexts = { 146, 142, 145, 141, 143 };
    /// <summary>
    /// Six ids for the bot's hidden messages. This list differs from the player's at index 2 and
    /// adds a sixth entry, so BotMessage i and PlayerMessage i do not always share an id.
    /// </summary>
    static readonly int[] botChatTexts = { 146, 142, 144, 141, 143, 145 };

    /// <summary>
    /// Builds the scene by creating objects and setting their fields directly; nothing here runs
    /// match logic. The table, canvas and wait loader come first because later components take
    /// references to them.
    /// </summary>
    static void BotMatch()
    {
        ImportFakePeopleWhenStartedHere();
        Table table = BuildTable(18);
        Transform ui = Build.Obj("Canvas").transform;
        // One wait loader object is given to both the manager and the connection check, so both
        // refer to the same label object.
        GameObject waitLoader = LocalizedLabel("WaitLoader", ui, 19).gameObject;

        DurakFakeGameManager manager = Build.Obj<DurakFakeGameManager>("DurakFakeGameManager");
        MatchControllFakeGame match = Build.Obj<MatchControllFakeGame>("MatchControllFakeGame");
        // The talon controller is added to the table's existing talon object rather than to a new
        // object.
        TalonControllerFakeGame talon = table.talon.AddComponent<TalonControllerFakeGame>();
        BotMoveDecisionMakerFakeGame bot = Build.Obj<BotMoveDecisionMakerFakeGame>("BotMoveDecisionMakerFakeGame");
        BotMessagesFakeGame botMessages = Build.Obj<BotMessagesFakeGame>("BotMessagesFakeGame");
        OnFireController onFire = OnFire(ui);
        GameplayTimeController clock = Build.Obj<GameplayTimeController>("GameplayTimeController", ui);
        Build.Obj<CheckConnectionFakeGame>("CheckConnectionFakeGame").waitLoader = waitLoader;

        manager.waitLoader = waitLoader;
        // Chained assignment: all four components get the same table.playerHand instance, and the
        // clock is wired to the player's hand only.
        manager.playerHandHolder = bot.playerHandHolder = match.playerHandHolder = clock.playerHandHolder = table.playerHand;
        manager.enemyHandHolder = bot.botHandHolder = match.enemyHandHolder = table.enemyHand;
        manager.adutSuitIcons = table.trumpIcons;
        // Back-reference from the player's hand to the match controller, which completes a cycle
        // with match.playerHandHolder.
        table.playerHand.matchControllFakeGame = match;

        match.HudCamera = table.hudCamera;
        // The match and the talon share one dragging hand.
        match.dragingHandHolder = talon.dragingHandHolder = table.dragingHand;
        match.talonController = bot.talonController = talon;
        talon.dismissedCardsHolder = table.dismissed;
        // The talon gets the hands' Transforms, while the manager, bot and match get the hand
        // components themselves.
        talon.playerHandHolder = table.playerHand.transform;
        talon.enemyHandHolder = table.enemyHand.transform;
        botMessages.handHolderPlayer = table.playerHand.transform;
        botMessages.handHolderBot = table.enemyHand.transform;

        Transform buttons = Build.Obj("MatchButtons", ui).transform;
        // Each button's click goes straight to a match controller method, and the match keeps the
        // button GameObjects in buttonTake, buttonPass and buttonGive.
        match.buttonTake = LabeledButton("TakeButton", buttons, match.ClickedOnTake, 128, false, label: "Text").gameObject;
        match.buttonPass = LabeledButton("PassButton", buttons, match.ClickedOnPass, 129, false, label: "Text").gameObject;
        match.buttonGive = LabeledButton("GiveButton", buttons, match.ClickedOnGive, 130, false, label: "Text").gameObject;

        clock.playerTimeHelper = TimeProgress("PlayerTimeProgress", ui);
        clock.enemyTimeHelper = TimeProgress("EnemyTimeProgress", ui);
        // Only the player side gets an alert Animator; the enemy clock has none.
        clock.playerTimeAlertAnimator = Build.Obj<Animator>("PlayerTimeAlert", ui);

        // This is created before the profiles because the player's avatar button binds to this
        // instance's UserClickedOnSelf.
        PlayerMessagesFakeGame playerMessages = Build.Obj<PlayerMessagesFakeGame>("PlayerMessagesFakeGame", ui);
        SetPlayersFakeGame players = Build.Obj<SetPlayersFakeGame>("SetPlayersFakeGame", ui);
        players.mySettings = GameAssets.userSettings;
        players.fakePeople = GameAssets.fakePeople;
        players.onFireController = onFire;
        Transform me = Build.Obj("PlayerProfile", ui).transform;
        players.playerName = Label("PlayerName", me);
        players.playerLevel = Label("PlayerLevel", me);
        players.playerFlagImage = Build.Obj<Image>("PlayerFlag", me);
        // The player's avatar is a button, and its Image is added to the button's own object. The
        // enemy's avatar is a plain Image with no click.
        players.playerAvatarImage = Build.Button("PlayerAvatar", me, playerMessages.UserClickedOnSelf).gameObject.AddComponent<Image>();
        Transform enemy = Build.Obj("EnemyProfile", ui).transform;
        players.enemyName = Label("EnemyName", enemy);
        players.enemyLevel = Label("EnemyLevel", enemy);
        players.enemyFlagImage = Build.Obj<Image>("EnemyFlag", enemy);
        players.enemyAvatarImage = Build.Obj<Image>("EnemyAvatar", enemy);

        playerMessages.activeColor = Color.white;
        playerMessages.inactiveColor = Color.gray;
        // ChatOptions returns the options object and also fills playerMessages.chatTexts through
        // its out parameter with the five labels the option buttons show.
        playerMessages.playerChatOptions = ChatOptions(me, playerMessages.SendChatMessage, out playerMessages.chatTexts);
        playerMessages.playerMessages = HiddenMessages("PlayerMessage", me, playerChatTexts);
        botMessages.botMessages = HiddenMessages("BotMessage", enemy, botChatTexts);

        // The out argument stores the result holder in match.winLoseDialog. The returned
        // WinLoseDialog is shared by the match and the profile setup, and true marks it as the bot
        // scene.
        WinLoseDialog winScript = BuildWinLose(ui, out match.winLoseDialog, true);
        match.winScript = players.winScript = winScript;

        // This must come after BuildWinLose, because match.winLoseDialog is only assigned there
        // and the something-wrong script keeps the value passed here.
        match.somethingWrongGameObject = SomethingWrongDialog(ui, match.winLoseDialog);
        BuildMatchSettings(ui);
    }

    /// <summary>
    /// Two "On fire" labels under one controller, both hidden at build time.
    /// </summary>
    static OnFireController OnFire(Transform ui)
    {
        OnFireController onFire = Build.Obj<OnFireController>("OnFireController", ui);
        onFire.playerOnFire = Label("PlayerOnFire", onFire.transform, "On fire").gameObject;
        onFire.enemyOnFire = Label("EnemyOnFire", onFire.transform, "On fire").gameObject;
        onFire.playerOnFire.SetActive(false);
        onFire.enemyOnFire.SetActive(false);
        return onFire;
    }

    /// <summary>
    /// Nests PlayerChatOptions inside an Animator panel under the profile and adds five buttons.
    /// Build.Button&lt;int&gt; hands each button's index to send, so clicking ChatOption2 calls
    /// send(2), and its label uses playerChatTexts[2], id 145.
    /// </summary>
    static GameObject ChatOptions(Transform profile, UnityAction<int> send, out Text[] texts)
    {
        GameObject options = Build.Obj("PlayerChatOptions", Build.Obj<Animator>("ChatOptionsPanel", profile).transform);
        // Sized to the five buttons; texts[i] is the label of ChatOption i.
        texts = new Text[5];
        for (int i = 0; i < 5; i++) texts[i] = LocalizedLabel("Text", Build.Button<int>("ChatOption" + i, options.transform, send, i).transform, playerChatTexts[i]);
        return options;
    }

    /// <summary>
    /// Makes one localized label per id, named by index (BotMessage0 to BotMessage5 for the bot's
    /// six ids), and hides each one. The returned array lines up with the id array.
    /// </summary>
    static GameObject[] HiddenMessages(string name, Transform parent, int[] texts)
    {
        var messages = new GameObject[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            messages[i] = LocalizedLabel(name + i, parent, texts[i]).gameObject;
            messages[i].SetActive(false);
        }
        return messages;
    }

    /// <summary>
    /// Puts the SomethingIsWrongDialog script on a Body child of the holder and returns the
    /// holder's parent. For dialogs made by MatchDialog, that parent is the root carrying Dialogs,
    /// as BuildMatchSettings shows.
    /// </summary>
    static GameObject SomethingWrongDialog(Transform ui, GameObject winLoseDialog)
    {
        Transform wrong = MatchDialog("SomethingWrongDialog", ui, 138);
        SomethingIsWrongDialog script = Build.Obj<SomethingIsWrongDialog>("Body", wrong);
        script.winLoseDialog = winLoseDialog;
        LabeledButton("OkButton", wrong, script.OkButtonClicked, 0, label: "Text");
        return wrong.parent.gameObject;
    }

    /// <summary>
    /// A time bar whose helper gets a Fill Image and a NotchPivot child, both built under it.
    /// </summary>
    static TimeProgressHelper TimeProgress(string name, Transform parent)
    {
        TimeProgressHelper helper = Build.Obj<TimeProgressHelper>(name, parent);
        helper.maskFillImage = Build.Obj<Image>("Fill", helper.transform);
        helper.notchPivot = Build.Obj("NotchPivot", helper.transform).transform;
        return helper;
    }

    /// <summary>
    /// Returns the inner holder, not its parent, so callers add content to the holder and reach the
    /// dialog root through holder.parent.
    /// </summary>
    static Transform MatchDialog(string name, Transform parent, int titleId)
    {
        Transform holder = DialogHolder(name, parent);
        LocalizedLabel("Title", holder, titleId, true);
        return holder;
    }

    /// <summary>The in-match settings (sound, music, help, leave) and the quit dialog it opens.</summary>
    static void BuildMatchSettings(Transform ui)
    {
        Transform quit = MatchDialog("QuitDialog", ui, 139);
        // The quit script goes on the dialog root, the same object whose Dialogs component closes
        // the dialog from the No button.
        QuitDialog quitScript = quit.parent.gameObject.AddComponent<QuitDialog>();
        quitScript.playerSettings = GameAssets.userSettings;
        LabeledButton("QuitYesButton", quit, quitScript.QuitToMainMenu, 2, label: "Text");
        LabeledButton("QuitNoButton", quit, quit.parent.GetComponent<Dialogs>().CloseDialog, 3, label: "Text");

        Transform help = MatchDialog("HelpDialog", ui, 140);
        LocalizedLabel("Rules", help, 56);
        LabeledButton("CloseButton", help, help.parent.GetComponent<Dialogs>().CloseDialog, 1, label: "Text");

        // The settings panel keeps the roots of both dialogs, so the quit and help dialogs must
        // already be built at this point.
        SettingsGameplayButton settings = Build.Obj<Animator>("SettingsGameplay", ui).gameObject.AddComponent<SettingsGameplayButton>();
        Transform s = settings.transform;
        settings.leaveDialog = quit.parent.gameObject;
        settings.helpDialog = help.parent.gameObject;
        Build.Button("SettingsButton", s, settings.SettingsButton);
        Transform sound = Build.Button("SoundButton", s, settings.ToggleSoundClicked).transform;
        // Sound and music reuse the same two ids, 16 and 17, for their on and off labels.
        settings.soundOn = LocalizedLabel("SoundOn", sound, 16).gameObject;
        settings.soundOff = LocalizedLabel("SoundOff", sound, 17).gameObject;
        Transform music = Build.Button("MusicButton", s, settings.ToggleMusicClicked).transform;
        settings.musicOn = LocalizedLabel("MusicOn", music, 16).gameObject;
        settings.musicOff = LocalizedLabel("MusicOff", music, 17).gameObject;
        LabeledButton("HelpButton", s, settings.HelpClicked, 140, label: "Text");
        LabeledButton("LeaveButton", s, settings.LeaveGameClicked, 13, label: "Text");
    }

    /// <summary>The result dialog of a match: holder (shown by the match) / Panel / WinLoseDialog, so
    /// the triple-reward offer can hide the holder; plus the triple-reward dialog.</summary>
    static WinLoseDialog BuildWinLose(Transform ui, out GameObject holder, bool botScene, bool tutorial = false)
    {
        // The holder is handed back through the out parameter. The triple-reward dialog at the end
        // is placed under ui beside it, not inside it, so hiding the holder does not hide the
        // offer.
        holder = Build.Obj("WinLose", ui, false);
        WinLoseDialog w = Build.Obj<WinLoseDialog>("WinLoseDialog", Build.Obj("Panel", holder.transform).transform);
        Transform t = w.transform;
        w.isBotScene = botScene;
        w.isTutorialScene = tutorial;
        w.playerSettings = GameAssets.userSettings;
        w.roomSettings = GameAssets.rooms;

        w.dialogObject = Build.Obj("Dialog", t);
        Transform d = w.dialogObject.transform;
        // The cast throws InvalidCastException unless the Dialog object built by Build.Obj has a
        // RectTransform.
        w.dialogWrapTransform = (RectTransform)d;
        // The big letters and the text of one outcome are built from the same id, so each outcome
        // has both.
        w.winLetters = LocalizedLabel("WinLetters", d, 147, true).gameObject;
        w.loseLetters = LocalizedLabel("LoseLetters", d, 148, true).gameObject;
        w.drawLetters = LocalizedLabel("DrawLetters", d, 149, true).gameObject;
        w.winText = LocalizedLabel("WinText", d, 147).gameObject;
        w.loseText = LocalizedLabel("LoseText", d, 148).gameObject;
        w.drawText = LocalizedLabel("DrawText", d, 149).gameObject;
        // Of the three texts, only the draw text is switched off here; the win and lose texts stay
        // as built.
        w.drawText.SetActive(false);
        w.drawGrayFrame = Build.Obj("DrawGrayFrame", d, false);
        w.winCrown = Build.Obj("WinCrown", d);
        w.loseCrown = Build.Obj("LoseCrown", d);
        w.winnerAvatarImage = Build.Obj<Image>("WinnerAvatar", d);
        w.losserAvatarImage = Build.Obj<Image>("LoserAvatar", d);
        LocalizedLabel("RewardLabel", d, 150);
        w.priceText = Label("Reward", d);
        w.coinsIco = Build.Obj("CoinsIcon", d);
        w.diamondsIco = Build.Obj("DiamondsIcon", d);
        LocalizedLabel("XpLabel", d, 152);
        LabeledButton("ExitButton", d, w.ExitToMainScene, 13, label: "Text");
        LabeledButton("PlayAgainButton", d, w.ExitToMainSceneWithPlayAgain, 6, label: "Text");

        // The in-dialog triple-reward section keeps an active watch-video button and a separate
        // WatchVideoInactive object.
        w.tripleRewardObject = Build.Obj("TripleReward", d);
        Transform triple = w.tripleRewardObject.transform;
        LocalizedLabel("Title", triple, 151);
        w.tripleRewardText = Label("TripleRewardText", triple);
        w.tripleRewardActiveButton = LabeledButton("WatchVideoButton", triple, w.WatchVideoClicked, 8, false, label: "Text").gameObject;
        w.tripleRewardInactiveButton = Build.Obj("WatchVideoInactive", triple);

        w.animationObject = Build.Obj("Animation", t, false);
        w.emmaAnimator = Build.Obj<Animator>("Emma", w.animationObject.transform);
        w.kimmyAnimator = Build.Obj<Animator>("Kimmy", w.animationObject.transform);
        w.roosterObject = Build.Obj("Rooster", t, false);
        w.confettiObject = Build.Obj("Confetti", t, false);
        w.coinsParticle = Build.Obj<ParticleSystem>("CoinsParticle", t);
        w.coinsParticle2 = Build.Obj<ParticleSystem>("CoinsParticle2", t);
        w.diamondsParticle = Build.Obj<ParticleSystem>("DiamondsParticle", t);
        w.diamondsParticle2 = Build.Obj<ParticleSystem>("DiamondsParticle2", t);

        // The level controller sits under the WinLoseDialog object, but its level-up label goes in
        // the Dialog child and is hidden at build time.
        w.levelController = Build.Obj<LevelControllerMultiplayer>("LevelController", t);
        w.levelController.userSettings = GameAssets.userSettings;
        w.levelController.levelSettings = GameAssets.levelSettings;
        w.levelController.levelUpObject = LocalizedLabel("LevelUp", d, 73, true).gameObject;
        w.levelController.levelUpObject.SetActive(false);

        // The offer dialog holds a second triple-reward text, tripleRewardText2. Its watch button
        // calls the ads service directly with a placement string instead of going through the
        // WinLoseDialog.
        w.tripleRewardDialog = Build.Obj<TrippleRewardDialog>("TrippleRewardDialog", ui, false).gameObject;
        Transform offer = w.tripleRewardDialog.transform;
        w.tripleRewardText2 = Label("TripleRewardText", offer);
        LabeledButton("WatchVideoButton", offer, () => Communication.instance.ShowVideoAds("tripple_rw_game_screen"), 8, label: "Text");
        return w;
    }
}

// Scene 4: the match against the bot. The table, then the match's controllers (DurakFakeGameManager
// deals 2 s after start), the two profiles, the chat, the turn clock, the Take / Pass / Give buttons,
// the in-match settings with the quit dialog, and the result dialogs.
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    static readonly int[] playerChatTexts = { 146, 142, 145, 141, 143 };
    static readonly int[] botChatTexts = { 146, 142, 144, 141, 143, 145 };

    static void BotMatch()
    {
        ImportFakePeopleWhenStartedHere();
        Table table = BuildTable(18);
        Transform ui = Build.Obj("Canvas").transform;
        GameObject waitLoader = MatchText("WaitLoader", ui, 19).gameObject;

        DurakFakeGameManager manager = Build.Obj<DurakFakeGameManager>("DurakFakeGameManager");
        MatchControllFakeGame match = Build.Obj<MatchControllFakeGame>("MatchControllFakeGame");
        TalonControllerFakeGame talon = table.talon.AddComponent<TalonControllerFakeGame>();
        BotMoveDecisionMakerFakeGame bot = Build.Obj<BotMoveDecisionMakerFakeGame>("BotMoveDecisionMakerFakeGame");
        BotMessagesFakeGame botMessages = Build.Obj<BotMessagesFakeGame>("BotMessagesFakeGame");
        OnFireController onFire = Build.Obj<OnFireController>("OnFireController", ui);
        GameplayTimeController clock = Build.Obj<GameplayTimeController>("GameplayTimeController", ui);
        Build.Obj<CheckConnectionFakeGame>("CheckConnectionFakeGame").waitLoader = waitLoader;

        manager.waitLoader = waitLoader;
        manager.playerHandHolder = bot.playerHandHolder = match.playerHandHolder = clock.playerHandHolder = table.playerHand;
        manager.enemyHandHolder = bot.botHandHolder = match.enemyHandHolder = table.enemyHand;
        manager.adutSuitIcons = table.trumpIcons;
        table.playerHand.matchControllFakeGame = match;

        match.HudCamera = table.hudCamera;
        match.dragingHandHolder = talon.dragingHandHolder = table.dragingHand;
        match.talonController = bot.talonController = talon;
        talon.dismissedCardsHolder = table.dismissed;
        talon.playerHandHolder = table.playerHand.transform;
        talon.enemyHandHolder = table.enemyHand.transform;
        botMessages.handHolderPlayer = table.playerHand.transform;
        botMessages.handHolderBot = table.enemyHand.transform;

        Transform buttons = Build.Obj("MatchButtons", ui).transform;
        match.buttonTake = MatchButton("TakeButton", buttons, match.ClickedOnTake, 128, false);
        match.buttonPass = MatchButton("PassButton", buttons, match.ClickedOnPass, 129, false);
        match.buttonGive = MatchButton("GiveButton", buttons, match.ClickedOnGive, 130, false);

        onFire.playerOnFire = Build.Label("PlayerOnFire", onFire.transform, "On fire").gameObject;
        onFire.enemyOnFire = Build.Label("EnemyOnFire", onFire.transform, "On fire").gameObject;
        onFire.playerOnFire.SetActive(false);
        onFire.enemyOnFire.SetActive(false);

        clock.playerTimeHelper = TimeProgress("PlayerTimeProgress", ui);
        clock.enemyTimeHelper = TimeProgress("EnemyTimeProgress", ui);
        clock.playerTimeAlertAnimator = Build.Obj<Animator>("PlayerTimeAlert", ui);

        PlayerMessagesFakeGame playerMessages = Build.Obj<PlayerMessagesFakeGame>("PlayerMessagesFakeGame", ui);
        SetPlayersFakeGame players = Build.Obj<SetPlayersFakeGame>("SetPlayersFakeGame", ui);
        players.mySettings = GameAssets.userSettings;
        players.fakePeople = GameAssets.fakePeople;
        players.onFireController = onFire;
        Transform me = Build.Obj("PlayerProfile", ui).transform;
        players.playerName = Build.Label("PlayerName", me);
        players.playerLevel = Build.Label("PlayerLevel", me);
        players.playerFlagImage = Build.Obj<Image>("PlayerFlag", me);
        players.playerAvatarImage = Build.Button("PlayerAvatar", me, playerMessages.UserClickedOnSelf).gameObject.AddComponent<Image>();
        Transform enemy = Build.Obj("EnemyProfile", ui).transform;
        players.enemyName = Build.Label("EnemyName", enemy);
        players.enemyLevel = Build.Label("EnemyLevel", enemy);
        players.enemyFlagImage = Build.Obj<Image>("EnemyFlag", enemy);
        players.enemyAvatarImage = Build.Obj<Image>("EnemyAvatar", enemy);

        playerMessages.activeColor = Color.white;
        playerMessages.inactiveColor = Color.gray;
        playerMessages.playerChatOptions = Build.Obj("PlayerChatOptions", Build.Obj<Animator>("ChatOptionsPanel", me).transform);
        playerMessages.chatTexts = new Text[5];
        playerMessages.playerMessages = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            Button option = Build.Button<int>("ChatOption" + i, playerMessages.playerChatOptions.transform, playerMessages.SendChatMessage, i);
            playerMessages.chatTexts[i] = MatchText("Text", option.transform, playerChatTexts[i]);
            playerMessages.playerMessages[i] = MatchText("PlayerMessage" + i, me, playerChatTexts[i]).gameObject;
            playerMessages.playerMessages[i].SetActive(false);
        }
        botMessages.botMessages = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            botMessages.botMessages[i] = MatchText("BotMessage" + i, enemy, botChatTexts[i]).gameObject;
            botMessages.botMessages[i].SetActive(false);
        }

        WinLoseDialog winScript = BuildWinLose(ui, out match.winLoseDialog, true);
        match.winScript = players.winScript = winScript;

        Transform wrong = MatchDialog("SomethingWrongDialog", ui, 138);
        SomethingIsWrongDialog wrongScript = Build.Obj<SomethingIsWrongDialog>("Body", wrong);
        wrongScript.winLoseDialog = match.winLoseDialog;
        MatchButton("OkButton", wrong, wrongScript.OkButtonClicked, 0);
        match.somethingWrongGameObject = wrong.parent.gameObject;

        BuildMatchSettings(ui);
    }

    static GameObject MatchButton(string name, Transform parent, UnityEngine.Events.UnityAction onClick, int textId, bool active = true)
    {
        Button button = Build.Button(name, parent, onClick, active);
        MatchText("Text", button.transform, textId);
        return button.gameObject;
    }

    static TimeProgressHelper TimeProgress(string name, Transform parent)
    {
        TimeProgressHelper helper = Build.Obj<TimeProgressHelper>(name, parent);
        helper.maskFillImage = Build.Obj<Image>("Fill", helper.transform);
        helper.notchPivot = Build.Obj("NotchPivot", helper.transform).transform;
        return helper;
    }

    /// <summary>A match dialog, inactive: Dialogs on the root, and child 0 with its Animator (the close
    /// animation ends in DialogDidClose) and FullDialogHolderController; returns child 0.</summary>
    static Transform MatchDialog(string name, Transform parent, int titleId)
    {
        GameObject root = Build.Obj(name, parent, false);
        root.AddComponent<Dialogs>();
        Animator animator = Build.Obj<Animator>("Holder", root.transform);
        Build.Event(animator, "CloseDialog", 0.3f, "DialogDidClose");
        animator.gameObject.AddComponent<FullDialogHolderController>();
        MatchText("Title", animator.transform, titleId, true);
        return animator.transform;
    }

    /// <summary>The in-match settings (sound, music, help, leave) and the quit dialog it opens.</summary>
    static void BuildMatchSettings(Transform ui)
    {
        Transform quit = MatchDialog("QuitDialog", ui, 139);
        QuitDialog quitScript = quit.parent.gameObject.AddComponent<QuitDialog>();
        quitScript.playerSettings = GameAssets.userSettings;
        MatchButton("QuitYesButton", quit, quitScript.QuitToMainMenu, 2);
        MatchButton("QuitNoButton", quit, quit.parent.GetComponent<Dialogs>().CloseDialog, 3);

        Transform help = MatchDialog("HelpDialog", ui, 140);
        MatchText("Rules", help, 56);
        MatchButton("CloseButton", help, help.parent.GetComponent<Dialogs>().CloseDialog, 1);

        SettingsGameplayButton settings = Build.Obj<Animator>("SettingsGameplay", ui).gameObject.AddComponent<SettingsGameplayButton>();
        Transform s = settings.transform;
        settings.leaveDialog = quit.parent.gameObject;
        settings.helpDialog = help.parent.gameObject;
        Build.Button("SettingsButton", s, settings.SettingsButton);
        Transform sound = Build.Button("SoundButton", s, settings.ToggleSoundClicked).transform;
        settings.soundOn = MatchText("SoundOn", sound, 16).gameObject;
        settings.soundOff = MatchText("SoundOff", sound, 17).gameObject;
        Transform music = Build.Button("MusicButton", s, settings.ToggleMusicClicked).transform;
        settings.musicOn = MatchText("MusicOn", music, 16).gameObject;
        settings.musicOff = MatchText("MusicOff", music, 17).gameObject;
        MatchButton("HelpButton", s, settings.HelpClicked, 140);
        MatchButton("LeaveButton", s, settings.LeaveGameClicked, 13);
    }

    /// <summary>The result dialog of a match: holder (shown by the match) / Panel / WinLoseDialog, so
    /// the triple-reward offer can hide the holder; plus the triple-reward dialog.</summary>
    static WinLoseDialog BuildWinLose(Transform ui, out GameObject holder, bool botScene, bool tutorial = false)
    {
        holder = Build.Obj("WinLose", ui, false);
        WinLoseDialog w = Build.Obj<WinLoseDialog>("WinLoseDialog", Build.Obj("Panel", holder.transform).transform);
        Transform t = w.transform;
        w.isBotScene = botScene;
        w.isTutorialScene = tutorial;
        w.playerSettings = GameAssets.userSettings;
        w.roomSettings = GameAssets.rooms;

        w.dialogObject = Build.Obj("Dialog", t);
        Transform d = w.dialogObject.transform;
        w.dialogWrapTransform = (RectTransform)d;
        w.winLetters = MatchText("WinLetters", d, 147, true).gameObject;
        w.loseLetters = MatchText("LoseLetters", d, 148, true).gameObject;
        w.drawLetters = MatchText("DrawLetters", d, 149, true).gameObject;
        w.winText = MatchText("WinText", d, 147).gameObject;
        w.loseText = MatchText("LoseText", d, 148).gameObject;
        w.drawText = MatchText("DrawText", d, 149).gameObject;
        w.drawText.SetActive(false);
        w.drawGrayFrame = Build.Obj("DrawGrayFrame", d, false);
        w.winCrown = Build.Obj("WinCrown", d);
        w.loseCrown = Build.Obj("LoseCrown", d);
        w.winnerAvatarImage = Build.Obj<Image>("WinnerAvatar", d);
        w.losserAvatarImage = Build.Obj<Image>("LoserAvatar", d);
        MatchText("RewardLabel", d, 150);
        w.priceText = Build.Label("Reward", d);
        w.coinsIco = Build.Obj("CoinsIcon", d);
        w.diamondsIco = Build.Obj("DiamondsIcon", d);
        MatchText("XpLabel", d, 152);
        MatchButton("ExitButton", d, w.ExitToMainScene, 13);
        MatchButton("PlayAgainButton", d, w.ExitToMainSceneWithPlayAgain, 6);

        w.tripleRewardObject = Build.Obj("TripleReward", d);
        Transform triple = w.tripleRewardObject.transform;
        MatchText("Title", triple, 151);
        w.tripleRewardText = Build.Label("TripleRewardText", triple);
        w.tripleRewardActiveButton = MatchButton("WatchVideoButton", triple, w.WatchVideoClicked, 8, false);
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

        w.levelController = Build.Obj<LevelControllerMultiplayer>("LevelController", t);
        w.levelController.userSettings = GameAssets.userSettings;
        w.levelController.levelSettings = GameAssets.levelSettings;
        w.levelController.levelUpObject = MatchText("LevelUp", d, 73, true).gameObject;
        w.levelController.levelUpObject.SetActive(false);

        w.tripleRewardDialog = Build.Obj<TrippleRewardDialog>("TrippleRewardDialog", ui, false).gameObject;
        Transform offer = w.tripleRewardDialog.transform;
        w.tripleRewardText2 = Build.Label("TripleRewardText", offer);
        MatchButton("WatchVideoButton", offer, () => Communication.instance.ShowVideoAds("tripple_rw_game_screen"), 8);
        return w;
    }
}

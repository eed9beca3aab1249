// Scene 3: matchmaking, then the online match. The matchmaking screen: the NetworkManager object with
// HostJoinControll (timer, status, the Host / Join / Auto helper keys), the wheel that stops on the
// opponent found (the bot after the search time), and CardControllerScript's own profile. Then the
// online match: the table, ManagerDurakImproved, the player prefab the NetworkManager spawns per
// connection, the talon's controller, the profiles and chat, the turn clock, the Take / Pass / Give
// buttons, the in-match settings with the quit dialog, and the result dialogs.
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// Carries what MatchmakingScreen builds over to OnlineMatch, which adds the match's pieces to
    /// the same canvas, network manager and card controller.
    /// </summary>
    class MatchmakingRefs
    {
        public Transform ui;
        public GameObject wheelScreen;
        public MyCustomNetworkManager network;
        public HostJoinControll hostJoin;
        /// <summary>
        /// One CardControllerScript serves both the wheel screen and the match that follows it;
        /// OnlineMatch keeps filling this same instance.
        /// </summary>
        public CardControllerScript cards;
        public OnFireController onFire;
    }

    static void Matchmaking()
    {
        // This runs before the screen is built, which hands the same fakePeople asset to
        // HostJoinControll.
        ImportFakePeopleWhenStartedHere();
        OnlineMatch(MatchmakingScreen());
    }

    /// <summary>Scene 0 imports the fake people; a match scene started directly imports them itself.</summary>
    static void ImportFakePeopleWhenStartedHere()
    {
        // A non-empty list means an earlier scene already filled it, so an importer is built only
        // when the list is empty.
        if (GameAssets.fakePeople.listOfPeople.Count == 0) ImportFakePeople(null);
    }

    static void ImportFakePeople(Transform parent)
    {
        // A null parent puts the importer at the scene root; the importer gets the list asset and
        // the text resource here and fills the list itself.
        FakePeopleImporter people = Build.Obj<FakePeopleImporter>("FakePeopleImporter", parent);
        people.listSO = GameAssets.fakePeople;
        people.assetFromRes = Resources.Load<TextAsset>("FakePeople");
    }

    static MatchmakingRefs MatchmakingScreen()
    {
        var m = new MatchmakingRefs();
        m.ui = Build.Obj("Canvas").transform;
        m.onFire = OnFire(m.ui);

        m.wheelScreen = Build.Obj("WheelScreen", m.ui);
        LocalizedLabel("FindingOpponent", m.wheelScreen.transform, 135);
        // The one wheel is given to both HostJoinControll and CardControllerScript, so either can
        // drive it.
        WheelSpinnerAndStopper wheel = Build.Obj<WheelSpinnerAndStopper>("WheelSpinnerAndStopper", m.wheelScreen.transform);
        wheel.wheel = Build.Obj("Wheel", wheel.transform).transform;
        wheel.foundPlayerAvatar = Build.Obj<Image>("FoundPlayerAvatar", wheel.wheel);

        // The network object sits at the scene root, outside the canvas; its client and server
        // labels are its own children.
        GameObject net = Build.Obj("NetworkManager");
        m.network = net.AddComponent<MyCustomNetworkManager>();
        m.network.m_ClientText = Label("ClientText", net.transform);
        m.network.m_ServerText = Label("ServerText", net.transform);
        m.hostJoin = net.AddComponent<HostJoinControll>();
        m.hostJoin.wheelSpinnerAndStopper = wheel;
        m.hostJoin.fakePeople = GameAssets.fakePeople;
        m.hostJoin.timerText = Label("TimerText", m.wheelScreen.transform);
        // The status field is not public, so it is set through reflection; if the field were
        // renamed, GetField would return null and this line would throw.
        typeof(HostJoinControll).GetField("status", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m.hostJoin, Label("Status", m.wheelScreen.transform));
        // The helper keys hang under the canvas beside the wheel screen rather than inside it.
        m.hostJoin.helperKeys = Build.Obj("HelperKeys", m.ui);
        Build.Button("HostTheGame", m.hostJoin.helperKeys.transform, m.hostJoin.HostTheGame);
        Build.Button("JoinTheGame", m.hostJoin.helperKeys.transform, m.hostJoin.JoinTheGame);
        Build.Button("AutoJoin", m.hostJoin.helperKeys.transform, m.hostJoin.AutoJoin);

        m.cards = Build.Obj<CardControllerScript>("CardControllerScript");
        // Both settings fields point at the same user settings asset.
        m.cards.userSettings = m.cards.mySettings = GameAssets.userSettings;
        m.cards.enemyData = GameAssets.enemySettings;
        m.cards.wheelSpinnerAndStopper = wheel;
        m.cards.wheelScreen = m.wheelScreen;
        m.cards.unknownPlayerSprite = Resources.Load<Sprite>("UnknownPlayer");
        Transform me = Build.Obj("MyProfile", m.wheelScreen.transform).transform;
        m.cards.avatarImage = Build.Obj<Image>("MyAvatar", me);
        m.cards.myName = Label("MyName", me);
        m.cards.myLevel = Label("MyLevel", me);
        m.cards.myFlag = Build.Obj<Image>("MyFlag", me);
        return m;
    }

    static void OnlineMatch(MatchmakingRefs m)
    {
        // Builds the table with 18 talon slots.
        Table table = BuildTable(18);
        CardControllerScript cards = m.cards;
        // The wait loader starts hidden, and one object is shared by the card controller and the
        // network manager.
        GameObject waitLoader = LocalizedLabel("WaitLoader", m.ui, 19).gameObject;
        waitLoader.SetActive(false);
        cards.waitLoader = m.network.waitLoader = waitLoader;

        // The manager's Start marks the trump of the deck it shuffles, on the guest too, where the host's
        // deck then replaces that one: its marks are its own; the table's icons show the host's trump.
        ManagerDurakImproved manager = Build.Obj<ManagerDurakImproved>("ManagerDurakImproved");
        // One icon per suit in suitNames order (0 Spades, 1 Hearts, 2 Diamonds, 3 Clubs), each
        // built inactive under the manager.
        manager.adutSuitIcons = new GameObject[4];
        for (int suit = 0; suit < 4; suit++) manager.adutSuitIcons[suit] = Build.Obj("TrumpMark" + suitNames[suit], manager.transform, false);

        // The player object becomes the prefab the network manager spawns for each connection, so
        // it carries a NetworkIdentity and is made an asset before it is assigned.
        GameObject player = Build.Obj("Player");
        player.AddComponent<NetworkIdentity>();
        PlayerControllerDurak controller = player.AddComponent<PlayerControllerDurak>();
        controller.c1 = Color.green;
        controller.c2 = Color.gray;
        EngineLoop.MakeAsset(player);
        m.network.playerPrefab = player;

        // The talon controller goes on the table's talon object; the dragging holder on the next
        // lines is shared by the talon and the card controller.
        TalonController talon = table.talon.AddComponent<TalonController>();
        talon.dismissedCardsHolder = table.dismissed;
        talon.playerHandHolder = table.playerHand.transform;
        talon.enemyHandHolder = table.enemyHand.transform;
        talon.dragingHandHolder = cards.dragingHandHolder = table.dragingHand;
        talon.backSprite = Build.Obj<SpriteRenderer>("CardBack", table.dismissed.parent);
        talon.backSprite.sprite = Resources.Load<Sprite>("CardBack");
        cards.talonController = talon;
        cards.HudCamera = table.hudCamera;
        cards.playerHandHolder = table.playerHand;
        cards.enemyHandHolder = table.enemyHand;
        cards.adutSuitIcons = table.trumpIcons;
        // The player's hand holds a reference back to the card controller that drives it.
        table.playerHand.cardController = cards;

        GameplayTimeController clock = Build.Obj<GameplayTimeController>("GameplayTimeController", m.ui);
        clock.playerHandHolder = table.playerHand;
        // Each side gets its own progress bar, and only the player gets an alert animator.
        clock.playerTimeHelper = TimeProgress("PlayerTimeProgress", m.ui);
        clock.enemyTimeHelper = TimeProgress("EnemyTimeProgress", m.ui);
        clock.playerTimeAlertAnimator = Build.Obj<Animator>("PlayerTimeAlert", m.ui);

        Transform buttons = Build.Obj("MatchButtons", m.ui).transform;
        // The ButtonTake component is added inside the AddListener argument, so it exists before
        // the listener is registered. The buttons start inactive and use text ids 128, 129 and
        // 130.
        cards.buttonTake = LabeledButton("TakeButton", buttons, null, 128, false, label: "Text").gameObject;
        cards.buttonTake.GetComponent<Button>().onClick.AddListener(cards.buttonTake.AddComponent<ButtonTake>().UserClickedOnMe);
        cards.buttonPass = LabeledButton("PassButton", buttons, null, 129, false, label: "Text").gameObject;
        cards.buttonPass.GetComponent<Button>().onClick.AddListener(cards.buttonPass.AddComponent<ButtonPass>().UserClickedOnMe);
        cards.buttonGive = LabeledButton("GiveButton", buttons, null, 130, false, label: "Text").gameObject;
        cards.buttonGive.GetComponent<Button>().onClick.AddListener(cards.buttonGive.AddComponent<ButtonGive>().UserClickedOnMe);

        Transform me = Build.Obj("PlayerProfile", m.ui).transform;
        // Tapping the player's avatar calls UserClickedOnSelf; the Image is added to the button's
        // object to show the avatar.
        Build.Button("PlayerAvatar", me, cards.UserClickedOnSelf).gameObject.AddComponent<Image>();
        cards.activeColor = Color.white;
        cards.inactiveColor = Color.gray;
        // ChatOptions returns the chat options object and writes the chat texts into
        // cards.chatTexts through its out parameter.
        cards.playerChatOptions = ChatOptions(me, cards.SendChatMessage, out cards.chatTexts);
        cards.playerMessages = ChatBubbles("PlayerMessage", me);
        Transform enemy = Build.Obj("EnemyProfile", m.ui).transform;
        cards.enemyName = Label("EnemyName", enemy);
        cards.enemyLevel = Label("EnemyLevel", enemy);
        cards.enemyFlagImage = Build.Obj<Image>("EnemyFlag", enemy);
        cards.enemyAvatarImage = Build.Obj<Image>("EnemyAvatar", enemy);
        cards.enemyMessages = ChatBubbles("EnemyMessage", enemy);

        // BuildWinLose returns the win script and hands back the dialog itself; that dialog is
        // then passed to both the opponent-left and something-wrong dialogs.
        cards.winScript = BuildWinLose(m.ui, out cards.winLoseDialog, false);
        // MatchDialog returns the dialog's body, so the dialog root stored below is its parent.
        Transform left = MatchDialog("OpponentLeftDialog", m.ui, 137);
        OpponentLeftDialog leftScript = Build.Obj<OpponentLeftDialog>("Body", left);
        leftScript.winLoseDialog = cards.winLoseDialog;
        LabeledButton("OkButton", left, leftScript.OkButtonClicked, 0, label: "Text");
        cards.enemyLeftDialog = left.parent.gameObject;
        cards.playerLeftDialog = SomethingWrongDialog(m.ui, cards.winLoseDialog);

        // The in-match settings, with the quit dialog, are built last on the same canvas.
        BuildMatchSettings(m.ui);
    }

    /// <summary>The chat bubbles of one side, inactive: bubble i shows message i in one of its variants
    /// (child 0's child 0 picks one, as the sender chose it).</summary>
    static GameObject[] ChatBubbles(string name, Transform parent)
    {
        // Five inactive bubbles per side; bubble i shows chat text playerChatTexts[i].
        var bubbles = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            bubbles[i] = Build.Obj(name + i, parent, false);
            EnableSingleChild variants = Build.Obj<EnableSingleChild>("Variants", Build.Obj("Bubble", bubbles[i].transform).transform);
            // The picker only switches children off here.
            variants.onlyDisableChildren = true;
            // Both variants use the same text id and start inactive, so nothing shows until one is
            // chosen.
            for (int v = 0; v < 2; v++) LocalizedLabel("Variant" + v, variants.transform, playerChatTexts[i]).gameObject.SetActive(false);
        }
        return bubbles;
    }
}

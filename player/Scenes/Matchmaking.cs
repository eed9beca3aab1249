// Scene 3: matchmaking, then the online match. The matchmaking screen: the NetworkManager object with
// HostJoinControll (timer, status, the Host / Join / Auto helper keys), the wheel that stops on the
// opponent found (the bot after the search time), and CardControllerScript's own profile. The online
// match part (ManagerDurakImproved, the player prefab, the table) is added after MatchmakingScreen.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    class MatchmakingRefs
    {
        public Transform ui;
        public GameObject wheelScreen;
        public MyCustomNetworkManager network;
        public HostJoinControll hostJoin;
        public CardControllerScript cards;
        public OnFireController onFire;
    }

    static void Matchmaking()
    {
        ImportFakePeopleWhenStartedHere();
        MatchmakingScreen();
    }

    /// <summary>Scene 0 imports the fake people; a match scene started directly imports them itself.</summary>
    static void ImportFakePeopleWhenStartedHere()
    {
        if (GameAssets.fakePeople.listOfPeople.Count > 0) return;
        FakePeopleImporter people = Build.Obj<FakePeopleImporter>("FakePeopleImporter");
        people.listSO = GameAssets.fakePeople;
        people.assetFromRes = Resources.Load<TextAsset>("FakePeople");
    }

    static MatchmakingRefs MatchmakingScreen()
    {
        var m = new MatchmakingRefs();
        m.ui = Build.Obj("Canvas").transform;
        m.onFire = Build.Obj<OnFireController>("OnFireController", m.ui);
        m.onFire.playerOnFire = Build.Label("PlayerOnFire", m.onFire.transform, "On fire").gameObject;
        m.onFire.enemyOnFire = Build.Label("EnemyOnFire", m.onFire.transform, "On fire").gameObject;
        m.onFire.playerOnFire.SetActive(false);
        m.onFire.enemyOnFire.SetActive(false);

        m.wheelScreen = Build.Obj("WheelScreen", m.ui);
        MatchText("FindingOpponent", m.wheelScreen.transform, 135);
        WheelSpinnerAndStopper wheel = Build.Obj<WheelSpinnerAndStopper>("WheelSpinnerAndStopper", m.wheelScreen.transform);
        wheel.wheel = Build.Obj("Wheel", wheel.transform).transform;
        wheel.foundPlayerAvatar = Build.Obj<Image>("FoundPlayerAvatar", wheel.wheel);

        GameObject net = Build.Obj("NetworkManager");
        m.network = net.AddComponent<MyCustomNetworkManager>();
        m.network.m_ClientText = Build.Label("ClientText", net.transform);
        m.network.m_ServerText = Build.Label("ServerText", net.transform);
        m.hostJoin = net.AddComponent<HostJoinControll>();
        m.hostJoin.wheelSpinnerAndStopper = wheel;
        m.hostJoin.fakePeople = GameAssets.fakePeople;
        m.hostJoin.timerText = Build.Label("TimerText", m.wheelScreen.transform);
        typeof(HostJoinControll).GetField("status", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(m.hostJoin, Build.Label("Status", m.wheelScreen.transform));
        m.hostJoin.helperKeys = Build.Obj("HelperKeys", m.ui);
        Build.Button("HostTheGame", m.hostJoin.helperKeys.transform, m.hostJoin.HostTheGame);
        Build.Button("JoinTheGame", m.hostJoin.helperKeys.transform, m.hostJoin.JoinTheGame);
        Build.Button("AutoJoin", m.hostJoin.helperKeys.transform, m.hostJoin.AutoJoin);

        m.cards = Build.Obj<CardControllerScript>("CardControllerScript");
        m.cards.userSettings = m.cards.mySettings = GameAssets.userSettings;
        m.cards.enemyData = GameAssets.enemySettings;
        m.cards.wheelSpinnerAndStopper = wheel;
        m.cards.wheelScreen = m.wheelScreen;
        m.cards.unknownPlayerSprite = new Sprite();
        Transform me = Build.Obj("MyProfile", m.wheelScreen.transform).transform;
        m.cards.avatarImage = Build.Obj<Image>("MyAvatar", me);
        m.cards.myName = Build.Label("MyName", me);
        m.cards.myLevel = Build.Label("MyLevel", me);
        m.cards.myFlag = Build.Obj<Image>("MyFlag", me);
        return m;
    }
}

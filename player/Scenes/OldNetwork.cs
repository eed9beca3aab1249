// Scene 8: the older networked game with UI cards (ManagerDurak). Its network starts from the
// NetworkManagerHUDDule keys: H hosts, C joins the host on this machine; the spawned player
// (PlayerControllerInstance) carries the moves. Every card slot is a button on its UniqueCardInstance.
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

static partial class Scenes
{
    static void OldNetwork()
    {
        Build.Obj<Camera>("Main Camera").gameObject.tag = "MainCamera";
        Build.Obj<ManagerDurak>("ManagerDurak");

        GameObject player = Build.Obj("PlayerControllerInstance");
        player.AddComponent<NetworkIdentity>();
        PlayerControllerInstance controller = player.AddComponent<PlayerControllerInstance>();
        controller.c1 = Color.green;
        controller.c2 = Color.gray;
        EngineLoop.MakeAsset(player);
        NetworkManager network = Build.Obj<NetworkManager>("NetworkManager");
        network.playerPrefab = player;
        network.gameObject.AddComponent<NetworkManagerHUDDule>();

        ManagerCards cards = Build.Obj<ManagerCards>("ManagerCards");
        Transform t = cards.transform;
        GameObject card = Build.Obj("OneCard");
        card.AddComponent<Image>();
        card.AddComponent<Button>().onClick.AddListener(card.AddComponent<UniqueCardInstance>().UserClickedOnMe);
        EngineLoop.MakeAsset(card);
        cards.oneCardObject = card;
        cards.cardHolders = new GameObject[4];
        string[] holders = { "EnemyHand", "PlayerHand", "TableCards", "DeckCards" };
        for (int i = 0; i < 4; i++) cards.cardHolders[i] = Build.Obj(holders[i], t);
        cards.backSprite = Build.Obj<SpriteRenderer>("CardBack", t);
        cards.backSprite.sprite = Resources.Load<Sprite>("CardBack");
        cards.spritesHolder = Build.Obj("CardSprites", t);
        for (int suit = 0; suit < 4; suit++)
        {
            Transform s = Build.Obj("Suit" + suit, cards.spritesHolder.transform).transform;
            for (int i = 0; i < 13; i++) Build.Obj<SpriteRenderer>("Sprite" + i, s).sprite = Resources.Load<Sprite>("Sprite" + i);
        }
        cards.buttonPass = Build.Button("ButtonPass", t, () => LocalPlayer().ClickedOnPass(), false).gameObject;
        Label("Label", cards.buttonPass.transform, "Pass");
        cards.buttonTake = Build.Button("ButtonTake", t, () => LocalPlayer().ClickedOnTake(), false).gameObject;
        Label("Label", cards.buttonTake.transform, "Take");
        cards.gameStatusText = Label("GameStatus", t);
    }

    /// <summary>This device's own player, spawned by the network after the scene is built.</summary>
    static PlayerControllerInstance LocalPlayer()
    {
        return System.Array.Find(Object.FindObjectsOfType<PlayerControllerInstance>(), p => p.isLocalPlayer);
    }
}

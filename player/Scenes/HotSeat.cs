// Scene 7: the hot-seat data game (GameManagerFinal). Each seat's keys 0-9 (ManualControllFinal) sit
// on its controls, which PlayerManagerFinal shows only while that seat is on turn.
using UnityEngine;

static partial class Scenes
{
    static void HotSeat()
    {
        GameManagerFinal manager = Build.Obj<GameManagerFinal>("GameManagerFinal");
        Build.Obj<TalonControllerFinal>("TalonControllerFinal");
        manager.player1Object = HotSeatPlayer("PlayerOne");
        manager.player2Object = HotSeatPlayer("PlayerTwo");
    }

    static GameObject HotSeatPlayer(string name)
    {
        PlayerManagerFinal player = Build.Obj<PlayerManagerFinal>(name);
        Transform t = player.transform;
        player.myTurnObject = Build.Obj("MyTurnMark", t);
        player.amIAttackingObject = Build.Obj("AttackingMark", t);
        player.playerControlls = Build.Obj("PlayerControlls", t);
        player.playerControlls.AddComponent<ManualControllFinal>().playerManager = player;
        player.buttonPass = Build.Button("ButtonPass", t, player.ButtonPassClicked).gameObject;
        player.buttonTake = Build.Button("ButtonTake", t, player.ButtonTakeClicked).gameObject;
        player.buttonGive = Build.Button("ButtonGive", t, player.ButtonGiveClicked).gameObject;
        return player.gameObject;
    }
}

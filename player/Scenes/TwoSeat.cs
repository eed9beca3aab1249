// Scene 6: the local two-seat game (SinglePlayerManager). Both seats share the table: seat 1 plays
// from HandHolderPlayer, seat 2 from HandHolderEnemy, each with its own pass / take / give buttons.
// Nothing here lays out the deck, so the scene's cards carry their suit and value; their names have
// no spaces, so that a command can name them.
using System.Collections.Generic;
using UnityEngine;

static partial class Scenes
{
    static void TwoSeat()
    {
        Table t = BuildTable(12);
        t.enemyHand.isPlayerHand = true;
        List<Transform>[] suits = { t.cardHolder.spadesTransforms, t.cardHolder.heartsTransforms, t.cardHolder.diamondsTransforms, t.cardHolder.clubsTransforms };
        for (int suit = 0; suit < 4; suit++)
            for (int i = 0; i < 13; i++)
            {
                if (suits[suit][i] == null) continue;
                CardInstanceHolder card = suits[suit][i].GetComponent<CardInstanceHolder>();
                card.suit = suit;
                card.value = i == 0 ? Card.ACE : i + 1;
                card.name = card.name.Replace(" ", "");
            }
        SinglePlayerTalonController talon = t.talon.AddComponent<SinglePlayerTalonController>();
        talon.dismissedCardsHolder = t.dismissed;

        SinglePlayerManager manager = Build.Obj<SinglePlayerManager>("SinglePlayerManager");
        manager.userController1 = Seat("PlayerOneController", "SinglePlayerCardControllerPlayer1", t.playerHand, t.enemyHand, t, talon);
        manager.userController2 = Seat("PlayerTwoController", "SinglePlayerCardControllerPlayer2", t.enemyHand, t.playerHand, t, talon);
        manager.userController2.cardController.isPlayerAttacking = false;
    }

    static SinglePlayerUserController Seat(string userName, string name, HandHolder own, HandHolder other, Table t, SinglePlayerTalonController talon)
    {
        SinglePlayerUserController user = Build.Obj<SinglePlayerUserController>(userName);
        SinglePlayerCardController seat = Build.Obj<SinglePlayerCardController>(name);
        user.cardController = seat;
        seat.localPlayer = user.gameObject;
        seat.HudCamera = t.hudCamera;
        seat.dragingHandHolder = t.dragingHand;
        seat.talonController = talon;
        seat.playerHandHolder = own;
        seat.enemyHandHolder = other;
        seat.buttonPass = Build.Button("ButtonPass", seat.transform, user.ClickedOnPass, false).gameObject;
        seat.buttonTake = Build.Button("ButtonTake", seat.transform, user.ClickedOnTake, false).gameObject;
        seat.buttonGive = Build.Button("ButtonGive", seat.transform, user.ClickedOnGive, false).gameObject;
        return user;
    }
}

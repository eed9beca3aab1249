using System.Collections;
using UnityEngine;

/// <summary>
/// One seat of the local two-seat game: PlayerControllerDurak's part without the network. It
/// receives into its seat's SinglePlayerCardController and sends to SinglePlayerManager.instance,
/// which tells seats apart by name (seat 1 is "PlayerOneController"). Both seats share one table,
/// so a move on it is made once, by the seat that makes it.
/// </summary>
public class SinglePlayerUserController : MonoBehaviour
{
    public SinglePlayerCardController cardController;

    public void SinglePlayerReceiveCards(string hand, int id)
    {
        Hand h = Hand.HandFromJSON(hand);
        if (id == 1)
            cardController.ReceivedPlayerCards(h);
        else if (id == 2)
            cardController.EnemyDroptAttackingCards(h);
        else if (id == 4)
            cardController.AddCardsToPlayerHand(h);
        else if (id == 5)
            cardController.AddCardsToEnemyHand(h);
    }

    public void SinglePlayerSetAdutSuit(int suit)
    {
        cardController.ReceivedAdutSuit(suit);
    }

    public void SinglePlayerSetTurn(bool myTurn)
    {
        cardController.isPlayerAttacking = myTurn;
        if (myTurn)
            cardController.SetGameStatus("Ti si na potezu");
        else
            cardController.SetGameStatus("Cekaj");
    }

    public void SinglePlayerSetButtons(int state)
    {
        cardController.SetPlayerButtons(state);
    }

    public void SinglePlayerEnemyPlayedDefenceCard(string c, string childName)
    {
        Card card = Card.CardFromJSON(c);
        cardController.EnemyDroptDefendingCard(card, childName);
    }

    // On the shared table the other seat's enemy hand is this seat's own hand, where the tap shows the selection already.
    public void SinglePlayerEnemySelectedCard(int cardIndex)
    {
    }

    public void SinglePlayerEnemyDeselectedCard(int cardIndex)
    {
    }

    //TALON EVENTS
    public void ClickedOnTake()
    {
        cardController.playerClickedOnTake = true;
        cardController.SetPlayerButtons(0);
        SinglePlayerManager.instance.ButtonTakeClicked();
    }

    public void SinglePlayerEnemyClickedTake()
    {
        Debug.Log("SinglePlayerEnemyClickedTake");
        cardController.enemyClickedOnTake = true;
        cardController.SetPlayerButtons(3);
    }

    /// <summary>
    /// The attacker's pass button. The attacker draws first, then the defender (told through the
    /// manager), and the manager then swaps the roles.
    /// </summary>
    public void ClickedOnPass()
    {
        cardController.SetPlayerButtons(0);
        cardController.talonController.DismissCardsOnTalon();
        SinglePlayerManager.instance.PlayerRequestedNewCards(cardController.playerHandHolder.transform.childCount, name);
        SinglePlayerManager.instance.ButtonPassClicked();
    }

    public void SinglePlayerEnemyClickedPass()
    {
        Debug.Log("SinglePlayerEnemyClickedPass");
        SinglePlayerManager.instance.PlayerRequestedNewCards(cardController.playerHandHolder.transform.childCount, name);
    }

    /// <summary>
    /// The attacker's give button after the defender took: the table goes to the defender and
    /// only the attacker draws.
    /// </summary>
    public void ClickedOnGive()
    {
        cardController.SetPlayerButtons(0);
        cardController.talonController.TransferCardsToDefender(cardController.enemyHandHolder.transform);
        cardController.enemyClickedOnTake = false;
        SinglePlayerManager.instance.PlayerRequestedNewCards(cardController.playerHandHolder.transform.childCount, name);
        SinglePlayerManager.instance.ButtonGiveClicked();
    }

    public void SinglePlayerEnemyClickedGive()
    {
        Debug.Log("SinglePlayerEnemyClickedGive");
        cardController.playerClickedOnTake = false;
    }
    //END OF TALON EVENTS

    /// <summary>
    /// The caller puts the cards on the table right after this call, and the defender reads the
    /// table, so they go out on the next frame, as they would over the network.
    /// </summary>
    public void SendAttCards(Hand h)
    {
        Debug.Log("salje spustene karte");
        StartCoroutine("SendAttCardsNextFrame", Hand.HandToJSON(h));
    }

    IEnumerator SendAttCardsNextFrame(string cards)
    {
        yield return null;
        SinglePlayerManager.instance.PlayerDropedAttackingCards(cards);
    }

    public void SendCardSelected(int card)
    {
        SinglePlayerManager.instance.PlayerSelectedCard(card, name);
    }

    public void SendCardDeselected(int card)
    {
        SinglePlayerManager.instance.PlayerDeselectedCard(card, name);
    }
}

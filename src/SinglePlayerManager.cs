/*
 * Runs a local two-player game as the hub between two SinglePlayerUserController instances. Start
 * shuffles one deck, deals six cards to each hand and sends both hands to the controllers as JSON.
 * After that, each public method relays one player's action to the other controller; the recipient
 * is chosen from attackingPlayer or from the caller's name, and roles switch when pass is clicked.
 * PlayerRequestedNewCards refills hands from the same deck, and the number passed to
 * SinglePlayerReceiveCards tells the receiver which kind of cards it gets.
 */
using UnityEngine;
using TMPro;
public class SinglePlayerManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, which runs before any Start, so other scripts can reach the manager from their
    /// own Start.
    /// </summary>
    public static SinglePlayerManager instance;
    private Deck mainDeck;
    private Hand restOfCards;
    private Hand handPlayerOne;
    private Hand handPlayerTwo;
    private Hand tableCards;
    private Hand usedCardsInAttack;
    /// <summary>
    /// activePlayer and attackingPlayer hold 0 or 1, where 0 means userController1. Both start at
    /// 0.
    /// </summary>
    private int activePlayer;
    private Card lastUsedCard;
    private int attackingPlayer;
    private int adutSuit;
    private int lastCardNum;
    private bool multitakeAllowed;
    private bool defenderWillTake;

    public SinglePlayerUserController userController1;
    public SinglePlayerUserController userController2;
    private int receivedUsers = 0;


    private bool firstCardInAttack = true;
    
    void Awake()
    {
        instance = this;
    }


    // Use this for initialization
    void Start()
    {
        usedCardsInAttack = new Hand();
        tableCards = new Hand();
        handPlayerOne = new Hand();
        handPlayerTwo = new Hand();


        mainDeck = new Deck(6, false, true);


        // shuffle the cards
        mainDeck.ShuffleDeck();
        // declare a new card that will have value of last card - which will be adutsuit
        adutSuit = mainDeck.ReturnLastCard().GetSuit();
        // Both the suit and the value are read from the deck's last card before any dealing.
        lastCardNum = mainDeck.ReturnLastCard().GetValue();
        Debug.Log("adutSuit: " + mainDeck.ReturnLastCard().getSuitAsString());
        Debug.Log("lastCardNum: " + lastCardNum);

        // Deals alternately, one card to each hand per pass, twelve cards in total.
        for (int i = 0; i < 6; i++)
        {
            handPlayerOne.AddCard(mainDeck.DealCard());
            handPlayerTwo.AddCard(mainDeck.DealCard());

        }

        CreateImprovedSinglePlayerDurakGame();
    }


    void CreateImprovedSinglePlayerDurakGame()
    {
        userController1.SinglePlayerReceiveCards(Hand.HandToJSON(handPlayerOne), 1);//1 za prvi put
        userController2.SinglePlayerReceiveCards(Hand.HandToJSON(handPlayerTwo), 1);//1 za prvi put
    }



   



    public void ReceiveMessage(string name)
    {
    }
    private void SetAdutSuit()
    {
        userController1.SinglePlayerSetAdutSuit(adutSuit);
        userController2.SinglePlayerSetAdutSuit(adutSuit);
    }

    private void RefreshCards()
    {
        userController1.SinglePlayerReceiveCards(Hand.HandToJSON(handPlayerOne), 1);
        userController2.SinglePlayerReceiveCards(Hand.HandToJSON(handPlayerTwo), 1);
        RefreshLeftCards();
    }

    private void RefreshLeftCards()
    {
        restOfCards = new Hand();
        int usedCards = mainDeck.ReturnNumberOfUsedCards();
        for (int i = usedCards; i < mainDeck.ReturnDeckSize(); i++)
        {
            restOfCards.AddCard(mainDeck.ReturnCardOnPosition(i));
        }

        userController1.SinglePlayerReceiveCards(Hand.HandToJSON(restOfCards), 3);
        userController2.SinglePlayerReceiveCards(Hand.HandToJSON(restOfCards), 3);
    }

    private void RefreshActivePlayer()
    {
        if (activePlayer == 0)
        {
            userController1.SinglePlayerSetTurn(true);
            userController2.SinglePlayerSetTurn(false);
        }
        else
        {
            userController1.SinglePlayerSetTurn(false);
            userController2.SinglePlayerSetTurn(true);
        }
    }




    private void SetButtons(int state)
    {
        if (state == 0)
        {
            userController1.SinglePlayerSetButtons(0);
            userController2.SinglePlayerSetButtons(0);
        }
        else if (state == 1) //daje se da napadam - dozvoli dugme proceed
        {
            if (attackingPlayer == 0)
            {
                userController1.SinglePlayerSetButtons(1);
                userController2.SinglePlayerSetButtons(0);
            }
            else
            {
                userController1.SinglePlayerSetButtons(0);
                userController2.SinglePlayerSetButtons(1);
            }
        }
        else if (state == 2) // proces odbrane - dugme doneti uzmi
        {
            if (attackingPlayer == 0)
            {
                userController1.SinglePlayerSetButtons(0);
                userController2.SinglePlayerSetButtons(2);
            }
            else
            {
                userController1.SinglePlayerSetButtons(2);
                userController2.SinglePlayerSetButtons(0);
            }
        }
    }

    /// <summary>
    /// Attack cards go to the non-attacking controller with code 2.
    /// </summary>
    public void PlayerDropedAttackingCards(string cardsDroped)
    {
        if (attackingPlayer == 0)
        {
            userController2.SinglePlayerReceiveCards(cardsDroped, 2);
        }
        else
        {
            userController1.SinglePlayerReceiveCards(cardsDroped, 2);
        }
    }

    /// <summary>
    /// A defending card goes to the attacking controller, together with the name of the target it
    /// was dropped on.
    /// </summary>
    public void PlayerDropedDefendingCard(string cardDroped, string childName)
    {
        if (attackingPlayer == 0)
        {
            userController1.SinglePlayerEnemyPlayedDefenceCard(cardDroped, childName);
        }
        else
        {
            userController2.SinglePlayerEnemyPlayedDefenceCard(cardDroped,childName);
        }
    }

    /// <summary>
    /// The non-attacking controller is told of the pass. Then turn and attack roles both move to
    /// the other player.
    /// </summary>
    public void ButtonPassClicked()
    {
        if (attackingPlayer == 0)
        {
            userController2.SinglePlayerEnemyClickedPass();
        }
        else
        {
            userController1.SinglePlayerEnemyClickedPass();

        }
        SwitchAttackingPlayer();

    }

    /// <summary>
    /// The take is reported to the attacking controller.
    /// </summary>
    public void ButtonTakeClicked()
    {
        if (attackingPlayer == 0)
        {
            userController1.SinglePlayerEnemyClickedTake();
        }
        else
        {
            userController2.SinglePlayerEnemyClickedTake();

        }
    }

    /// <summary>
    /// The give is reported to the non-attacking controller.
    /// </summary>
    public void ButtonGiveClicked()
    {
        if (attackingPlayer == 0)
        {
            userController2.SinglePlayerEnemyClickedGive();
        }
        else
        {
            userController1.SinglePlayerEnemyClickedGive();
        }
    }

    private void SwitchActivePlayer()
    {
        activePlayer++;
        if (activePlayer > 1)
        {
            activePlayer = 0;
        }

        RefreshActivePlayer();
    }

    /// <summary>
    /// Flips activePlayer and attackingPlayer together, each from 0 to 1 or from 1 to 0. Since only
    /// this path changes them, the two stay equal.
    /// </summary>
    public void SwitchAttackingPlayer()
    {
        SwitchActivePlayer(); // zove refresh active player
        attackingPlayer++;
        if (attackingPlayer > 1)
        {
            attackingPlayer = 0;
        }
        RefreshActivePlayer();
    }

    /// <summary>
    /// The name PlayerOneController sends the event to the second controller; any other name sends
    /// it to the first.
    /// </summary>
    public void PlayerSelectedCard(int card, string name)
    {
       
        if (name == "PlayerOneController")
        {
            userController2.SinglePlayerEnemySelectedCard(card);
        }
        else
        {
            userController1.SinglePlayerEnemySelectedCard(card);
        }
    }
    public void PlayerDeselectedCard(int card, string name)
    {
        if (name == "PlayerOneController")
        {
            userController2.SinglePlayerEnemyDeselectedCard(card);
        }
        else
        {
            userController1.SinglePlayerEnemyDeselectedCard(card);
        }
    }

    /// <summary>
    /// count is the caller's current hand size, and the hand is topped up to six while the deck
    /// lasts. Example: count 4 with one card left deals one card and logs once, and count 6 or more
    /// sends an empty hand. The requester gets the cards with code 4, and the other controller gets
    /// the same cards with code 5.
    /// </summary>
    public void PlayerRequestedNewCards(int count, string name)
    {
        int numberOfCards = 6 - count;

        Hand newReceivedCards = new Hand();

        for (int i = 0; i < numberOfCards; i++)
        {
            if(mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
            {
                newReceivedCards.AddCard(mainDeck.DealCard());
            }
            else
            {
                Debug.Log("no more cards");
            }
        }
        if (name == "PlayerOneController")
        {
            userController1.SinglePlayerReceiveCards(Hand.HandToJSON(newReceivedCards), 4);
            userController2.SinglePlayerReceiveCards(Hand.HandToJSON(newReceivedCards), 5);
        }
        else
        {
            userController1.SinglePlayerReceiveCards(Hand.HandToJSON(newReceivedCards), 5);
            userController2.SinglePlayerReceiveCards(Hand.HandToJSON(newReceivedCards), 4);
        }
    }
}

/*
 * Runs a two-player Durak match on the host and relays game events between the scene objects
 * "ServerPlayer" and "ClientPlayer" by calling RPC methods on their PlayerControllerDurak
 * components. Start builds and shuffles the deck, takes the trump suit from its last card and
 * deals six cards to each hand. Two ReceiveInitialMessage calls assign the player IDs, and two
 * ReceiveMessageReady calls then push the trump suit, the turn, both hands and the remaining deck.
 * During play, actions from one side are forwarded to the other, with the receiver chosen by
 * attackingPlayer or by the sender's name. Refills top up hands counted from scene objects, and an
 * empty deck schedules a delayed win or draw check.
 */
using Facebook.Unity;
using System.Linq;
using UnityEngine;

public class ManagerDurakImproved : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts reach the manager through this field.
    /// </summary>
    public static ManagerDurakImproved instance = null;
    /// <summary>
    /// Set to true when a refill finds the deck exhausted, and reset by InitializeGameplay.
    /// </summary>
    public bool noMoreCards = false;

    //gameplay stuff
    private Deck mainDeck;
    /// <summary>
    /// Rebuilt by RefreshLeftCards from the deck positions not yet dealt, then sent to both players
    /// with code 3.
    /// </summary>
    private Hand restOfCards;
    /// <summary>
    /// handPlayerOne belongs to ServerPlayer and handPlayerTwo to ClientPlayer, as RefreshCards
    /// shows by sending each side its own hand with code 1.
    /// </summary>
    private Hand handPlayerOne;
    private Hand handPlayerTwo;
    private Hand tableCards;
    private Hand usedCardsInAttack;
    /// <summary>
    /// 0 means ServerPlayer has the turn and 1 means ClientPlayer. The default of 0 lets the server
    /// move first.
    /// </summary>
    private int activePlayer;
    private Card lastUsedCard;
    /// <summary>
    /// Uses the same 0/1 coding as activePlayer. It decides which side receives relayed attack and
    /// defence events and which side gets which buttons.
    /// </summary>
    private int attackingPlayer;
    /// <summary>
    /// Suit index of the deck's last card after shuffling, also used as an index into
    /// adutSuitIcons.
    /// </summary>
    private int adutSuit;
    /// <summary>
    /// Value of that same last card, which is only logged here.
    /// </summary>
    private int lastCardNum;
    private bool firstCardInAttack = true;
    private bool multitakeAllowed = false;
    private bool defenderWillTake = false;
    public static bool singlePlayer = false;
    /// <summary>
    /// Gate for PlayerRequestedNewCards. A refill clears it, so repeated requests produce one deal.
    /// Dropping an attacking or defending card sets it again.
    /// </summary>
    private bool refillAlowed = true;

    /// <summary>
    /// The deck as it stood when the game was set up; SetAdutSuit sends it to the client as JSON.
    /// </summary>
    private Deck initialDeck; //at the beginning

    /// <summary>
    /// Indexed by suit number, so it needs one entry for each suit value GetSuit can return.
    /// </summary>
    public GameObject[] adutSuitIcons;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        InitializeGameplay();
    }

    /// <summary>
    /// Shuffling has to happen before the last card is read, because the trump suit and lastCardNum
    /// both come from that card.
    /// </summary>
    public void InitializeGameplay()
    {

        noMoreCards = false;
        usedCardsInAttack = new Hand();
        tableCards = new Hand();
        handPlayerOne = new Hand();
        handPlayerTwo = new Hand();
        mainDeck = new Deck(6, false, true);
        mainDeck.ShuffleDeck();
        adutSuit = mainDeck.ReturnLastCard().GetSuit();
        adutSuitIcons[adutSuit].SetActive(true);
        // Shares the trump suit with the card controller through a static field.
        CardControllerScript.adutSuit = adutSuit;
        
        lastCardNum = mainDeck.ReturnLastCard().GetValue();
        initialDeck = mainDeck;
        Initial3DCardHolder.instance.SetStardDeck(mainDeck);

        Debug.Log("adutSuit: " + mainDeck.ReturnLastCard().getSuitAsString());
        Debug.Log("lastCardNum: " + lastCardNum);
        // Each pass deals one card to player one and then one to player two. After six passes each
        // hand holds six cards and twelve cards have left mainDeck.
        for (int i = 0; i < 6; i++)
        {
            handPlayerOne.AddCard(mainDeck.DealCard());
            handPlayerTwo.AddCard(mainDeck.DealCard());
        }
    }


    /// <summary>
    /// These counters are only incremented. The == 2 checks therefore fire on exactly the second
    /// call, and any later call does nothing more.
    /// </summary>
    private int receivedUsersInitial = 0;
    private int receivedUsers = 0;
    public void ReceiveInitialMessage(string name)
    {
        Debug.Log("received message from " + name);
        receivedUsersInitial++;
      
        if (receivedUsersInitial == 2)
        {
            // ServerPlayer gets ID 0 and ClientPlayer gets ID 1, which matches the 0/1 coding of
            // activePlayer and attackingPlayer.
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetPlayerID(0);
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetPlayerID(1);
            HostJoinControll.instance.MatchStarted();
            HostJoinControll.instance.HideMatchFromOthers();
        }
    }
    public void ReceiveMessageReady(string name)
    {
        Debug.Log("received ready message from " + name);
        receivedUsers++;
        if (receivedUsers == 2)
        {
            Debug.Log("igra moze da pocne");
            CreateImprovedMultiplayerDurakGame();
        }
    }

    /// <summary>
    /// Sends each side's data to its opponent. Any name other than "ServerPlayer" is treated as the
    /// client.
    /// </summary>
    public void ReceivePlayerData(string enemydata, string name)
    {
        if (name == "ServerPlayer")
        {
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetEnemyData(enemydata);
        }
        else
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetEnemyData(enemydata);
        }
    }

    /// <summary>
    /// Passes both hands straight to the local CardControllerScript, without any RPC.
    /// </summary>
    private void TestDurakGame()
    {
        CardControllerScript.instance.ReceivedPlayerCards(handPlayerOne);
        CardControllerScript.instance.ReceivedEnemyCards(handPlayerTwo);

    }

    /// <summary>
    /// Order of setup: starting deck and trump suit first, then the turn, then the hands and
    /// remaining deck, then the card count.
    /// </summary>
    private void CreateImprovedMultiplayerDurakGame()
    {
        SetAdutSuit();
        RefreshActivePlayer();
        RefreshCards();
        CardsLeftChanged(mainDeck.CardsLeft());
    }
    #region Initialize

    /// <summary>
    /// Broadcasts the same remaining-card count to both sides.
    /// </summary>
    private void CardsLeftChanged(int arg)
    {
        GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcCardsLeftChanged(arg);
        GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcCardsLeftChanged(arg);
    }

    /// <summary>
    /// Only the client receives the starting deck, but both sides receive the trump suit.
    /// </summary>
    private void SetAdutSuit()
    {
        GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetStartingDeck(Deck.DeckToJSON(initialDeck));
        GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetAdutSuit(adutSuit);
        GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetAdutSuit(adutSuit);
    }

    /// <summary>
    /// Codes for CallRpcReceiveCards: 1 is the receiver's own hand, 0 the opponent's, 3 the undealt
    /// deck, and 4 and 5 are refills for self and opponent. Each side therefore gets the two hands
    /// in mirrored roles.
    /// </summary>
    private void RefreshCards()
    {
        GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(Hand.HandToJSON(handPlayerOne), 1);
        GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(Hand.HandToJSON(handPlayerTwo), 0);
        GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(Hand.HandToJSON(handPlayerTwo), 1);
        GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(Hand.HandToJSON(handPlayerOne), 0);
        RefreshLeftCards();

    }

    /// <summary>
    /// Undealt cards are the positions from ReturnNumberOfUsedCards up to ReturnDeckSize. For
    /// example, with 12 used in a deck of 36, positions 12 to 35 give 24 cards.
    /// </summary>
    private void RefreshLeftCards()
    {

        restOfCards = new Hand();
        int usedCards = mainDeck.ReturnNumberOfUsedCards();
        int deckSize = mainDeck.ReturnDeckSize();
        for (int i = usedCards; i < deckSize; i++)
        {
            restOfCards.AddCard(mainDeck.ReturnCardOnPosition(i));
        }

        GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(Hand.HandToJSON(restOfCards), 3);
        GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(Hand.HandToJSON(restOfCards), 3);
    }

    private void RefreshActivePlayer()
    {

        if (activePlayer == 0)
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetTurn(true);
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetTurn(false);
        }
        else
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetTurn(false);
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetTurn(true);
        }

    }

    /// <summary>
    /// State 0 hides buttons on both sides. State 1 shows button set 1 to the attacker, and state 2
    /// shows button set 2 to the defender. Any other state sends nothing.
    /// </summary>
    private void SetButtons(int state)
    {
        if (state == 0)
        { //show no buttons
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetButtons(0);
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetButtons(0);
        }
        else if (state == 1)
        { //show pass to attacker, no buttons to defender
            if (attackingPlayer == 0)
            {
                GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetButtons(1);
                GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetButtons(0);
            }
            else
            {
                GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetButtons(0);
                GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetButtons(1);
            }
        }
        else if (state == 2)
        { //show give/take to defender and no buttons to attacker
            if (attackingPlayer == 0)
            {
                GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetButtons(0);
                GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetButtons(2);
            }
            else
            {
                GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetButtons(2);
                GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcSetButtons(0);
            }
        }
    }
    #endregion

    #region GameplayRPCs
    /// <summary>
    /// Attacking cards are relayed to the defender with code 2, which is ClientPlayer when the
    /// server attacks. Setting refillAlowed lets the next refill request deal.
    /// </summary>
    public void PlayerDropedAttackingCards(string cardsDroped)
    {
        refillAlowed = true;
        if (attackingPlayer == 0)
        {
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(cardsDroped, 2);
        }
        else
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(cardsDroped, 2);
        }
    }
    /// <summary>
    /// The defence card and its target child name go to the attacker, which is ServerPlayer when
    /// attackingPlayer is 0.
    /// </summary>
    public void PlayerDropedDefendingCard(string cardDroped, string childName)
    {
        refillAlowed = true;
        if (attackingPlayer == 0)
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyPlayedDefenceCard(cardDroped, childName);
        }
        else
        {
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyPlayedDefenceCard(cardDroped, childName);
        }
    }

    /// <summary>
    /// Pass notifies the defender and then hands the attack to the other player.
    /// </summary>
    public void ButtonPassClicked()
    {
        if (attackingPlayer == 0)
        {
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyClickedPass();
        }
        else
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyClickedPass();
        }
        SwitchAttackingPlayer();
    }

    /// <summary>
    /// Take is relayed to the attacking side. attackingPlayer is left unchanged here.
    /// </summary>
    public void ButtonTakeClicked()
    {
        if (attackingPlayer == 0)
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyClickedTake();
        }
        else
        {
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyClickedTake();
        }

    }

    /// <summary>
    /// Give is relayed to the defending side, which is ClientPlayer when the server attacks.
    /// </summary>
    public void ButtonGiveClicked()
    {
        if (attackingPlayer == 0)
        {
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyClickedGive();
        }
        else
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyClickedGive();
        }
    }

    /// <summary>
    /// The message ID and index go unchanged to whichever player did not send them.
    /// </summary>
    public void ChatMessageReceived(int messageID, int messageIndex, string playerName)
    {
        //check who sent
        if (playerName == "ServerPlayer")
        {
            //send to other player
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemySentChatMessage(messageID, messageIndex);
        }
        else
        {
            //send to other player
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemySentChatMessage(messageID, messageIndex);
        }
    }

    /// <summary>
    /// The named player is the loser: that side receives CallRpcEnemyWonGame and the other side
    /// receives CallRpcYouWonGame.
    /// </summary>
    public void PlayerLostOnPenalties(string playerName)
    {
        //check who sent
        if (playerName == "ServerPlayer")
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyWonGame();
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcYouWonGame();
        }
        else
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcYouWonGame();
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyWonGame();
        }
    }

    /// <summary>
    /// The reorder value goes to the opponent so it can mirror the sender's hand order.
    /// </summary>
    public void PlayerChangedHandOrder(string playerName, int reorder)
    {
        //check who sent
        if (playerName == "ServerPlayer")
        {
            //send to other player
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyChangedOrder(reorder);
        }
        else
        {
            //send to other player
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyChangedOrder(reorder);
        }
    }


    #endregion

    #region GameplayHelpers
    /// <summary>
    /// Toggles between 0 and 1, for example 0 becomes 1 and 1 wraps back to 0, then pushes the turn
    /// flags to both sides.
    /// </summary>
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
    /// The turn flips and is broadcast first. attackingPlayer then flips the same way, and the turn
    /// is broadcast again with the same value.
    /// </summary>
    public void SwitchAttackingPlayer()
    {
        SwitchActivePlayer();
        attackingPlayer++;
        if (attackingPlayer > 1)
        {
            attackingPlayer = 0;
        }
        RefreshActivePlayer();
    }

    //koji je igrac izabaro koju kartu na protivnickoj strani, i rpc
    public void PlayerSelectedCard(int card, string name)
    {
        if (name == "ServerPlayer")
        {
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemySelectedCard( card);
        }
        else
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemySelectedCard( card);
        }
    }
    //koji igrac je deselektovao kartu na protivnickoj strani
    public void PlayerDeselectedCard(int card, string name)
    {
        if (name == "ServerPlayer")
        {
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyDeselectedCard(card);
        }
        else
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyDeselectedCard(card);
        }
    }
    /// <summary>
    /// objName is only logged. The flag lets only the first request after a card drop deal cards;
    /// later requests are ignored until a drop sets it again.
    /// </summary>
    public void PlayerRequestedNewCards(string objName)
    {
        Debug.Log("1: " + objName);
        if (refillAlowed)
        {
            Debug.Log("2: " + objName);
            refillAlowed = false;
            //ovo moze samo prvi objekat
            RefillHandsWithCardsMultiplayer();
        }

    }

    /// <summary>
    /// Hand sizes come from the child counts of HandHolderPlayer (server) and HandHolderEnemy
    /// (client) in the host's scene. Each hand is topped up to six, and the two shortfalls are
    /// dealt alternately, with loop index parity picking whose turn it is.
    /// </summary>
    private void RefillHandsWithCardsMultiplayer()
    {
        Debug.Log("RefillHandsWithCardsMultiplayer");
        int childrenInHandServer = GameObject.Find("HandHolderPlayer").transform.childCount;
        int childrenInHandClient = GameObject.Find("HandHolderEnemy").transform.childCount;
        int whosfirsttoget = 0;
        // When the local controller reports the player attacking, even indices go to the server
        // first; otherwise odd indices do.
        if (CardControllerScript.instance.isPlayerAttacking)
        {
            whosfirsttoget = 0;
        }
        else
        {
            whosfirsttoget = 1;
        }
        // Example: hands of 4 and 7 give shortfalls of 2 and -1. The -1 is clamped to 0, so the
        // loop runs twice and only the server draws.
        int serverCardsToDeal = 6 - childrenInHandServer;
        int clientCardsToDeal = 6 - childrenInHandClient;

        if (serverCardsToDeal < 0)
        {
            serverCardsToDeal = 0;
        }
        if (clientCardsToDeal < 0)
        {
            clientCardsToDeal = 0;
        }
        Debug.Log("Cards to deal server: " + serverCardsToDeal + " Client: " + clientCardsToDeal);
        int numOfCardsToDeal = serverCardsToDeal + clientCardsToDeal;

        Hand PlayerOne = new Hand();
        Hand PlayerTwo = new Hand();
        Debug.Log("RefillHandsWithCards");
        // Example: the server attacks and needs 3 cards while the client needs 1. The deal order
        // is i=0 server, i=1 client, i=2 server, and i=3 falls through to the server because the
        // client needs no more.
        for (int i = 0; i < numOfCardsToDeal; i++)
        {
            if (i % 2 == whosfirsttoget)
            {
                if (serverCardsToDeal > 0)
                {
                    // The deck is empty when used equals size. The iteration then deals nothing,
                    // keeps its count and schedules the game-over check. This can happen several
                    // times in one refill, but CheckGameOver collapses the checks into one.
                    if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
                    {
                        Debug.Log("add to server: ");
                        PlayerOne.AddCard(mainDeck.DealCard());
                        CardsLeftChanged(mainDeck.CardsLeft());
                        serverCardsToDeal--;
                    }
                    else
                    {
                        Debug.Log("no more cards");
                        noMoreCards = true;
                        CheckGameOver();
                    }

                }
                else if (clientCardsToDeal > 0)
                {
                    if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
                    {
                        PlayerTwo.AddCard(mainDeck.DealCard());
                        CardsLeftChanged(mainDeck.CardsLeft());
                        clientCardsToDeal--;
                        Debug.Log("add to client: ");
                    }
                    else
                    {
                        Debug.Log("no more cards");
                        noMoreCards = true;
                        CheckGameOver();
                    }
                }
                else
                {
                    // Logged when neither side still needs a card at this index.
                    Debug.LogError("Error dealing cards");
                }
            }
            else
            {
                if (clientCardsToDeal > 0)
                {
                    if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
                    {
                        PlayerTwo.AddCard(mainDeck.DealCard());
                        CardsLeftChanged(mainDeck.CardsLeft());
                        clientCardsToDeal--;
                    }
                    else
                    {
                        Debug.Log("no more cards");
                        noMoreCards = true;
                        CheckGameOver();
                    }
                }
                else if (serverCardsToDeal > 0)
                {
                    if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
                    {
                        PlayerOne.AddCard(mainDeck.DealCard());
                        CardsLeftChanged(mainDeck.CardsLeft());
                        serverCardsToDeal--;
                    }
                    else
                    {
                        Debug.Log("no more cards");
                        noMoreCards = true;
                        CheckGameOver();
                    }

                }
                else
                {
                    Debug.LogError("Error dealing cards");
                }

            }
        }



        // New cards go out only when a batch is non-empty. The server's batch reaches ServerPlayer
        // as code 4 and ClientPlayer as code 5, and the client's batch goes the other way.
        if (PlayerOne.GetCardCount() > 0)
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(Hand.HandToJSON(PlayerOne), 4);
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(Hand.HandToJSON(PlayerOne), 5);
        }
        if (PlayerTwo.GetCardCount() > 0)
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(Hand.HandToJSON(PlayerTwo), 5);
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcReceiveCards(Hand.HandToJSON(PlayerTwo), 4);
        }


    }

    /// <summary>
    /// Restarts a half-second timer, so several calls close together lead to a single
    /// ReallyCheckGameOver half a second after the last call. The delay also gives the scene's hand
    /// holders time to change before they are counted.
    /// </summary>
    private void CheckGameOver()
    {
        CancelInvoke("ReallyCheckGameOver");
        Invoke("ReallyCheckGameOver", 0.5f);
    }

    /// <summary>
    /// Counts cards in the scene's hand holders. Both empty is a draw and one empty hand wins; if
    /// both still hold cards, nothing is sent.
    /// </summary>
    private void ReallyCheckGameOver()
    {
        int childrenInHandServer = GameObject.Find("HandHolderPlayer").transform.childCount;
        int childrenInHandClient = GameObject.Find("HandHolderEnemy").transform.childCount;
        if (childrenInHandServer == 0 && childrenInHandClient == 0)
        {
            Debug.Log("its a draw");
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcDrawGame();
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcDrawGame();
        }
        else if (childrenInHandServer == 0)
        {
            Debug.Log("serverPlayer won");
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcYouWonGame();
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyWonGame();
        }
        else if (childrenInHandClient == 0)
        {
            Debug.Log("clientPlayer won");
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerDurak>().CallRpcEnemyWonGame();
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerDurak>().CallRpcYouWonGame();
        }
    }

    public void GameOver()
    {

    }

    #endregion
}

/*
 * Runs a two-player Durak match. It owns the deck, both hands, the table and the turn state,
 * checks each card click, and pushes every change to the ServerPlayer and ClientPlayer objects
 * through their PlayerControllerInstance Call methods. Start deals six cards each, and the second
 * ReceiveMessage call starts the match. UserClickedOnCard sends a click to an opening, attacking
 * or defending rule. A beat leads to DefenderDefended and a take to DefenderClickedOnTake. Each
 * round ends in DefenderTakesCards or EndOfAttackingTurnAndSwitch, which clear the table and
 * refill hands from the deck.
 */
using Facebook.Unity;
using UnityEngine;
using Facebook.MiniJSON;


public class ManagerDurak : MonoBehaviour
{
    public static ManagerDurak instance;
    /// <summary>
    /// Lets the attacker open with any card after DefenderTakesCards, which sets this again but
    /// leaves lastUsedCard non-null; cleared by the first card of each attack.
    /// </summary>
    private bool firstCardInAttack = true;

    /// <summary>
    /// Snapshot of the undealt part of mainDeck, rebuilt in RefreshLeftCards just before it is sent
    /// out.
    /// </summary>
    Hand restOfCards;
    Deck mainDeck;
    /// <summary>
    /// handPlayerOne belongs to player 0, the ServerPlayer object, and handPlayerTwo to player 1,
    /// matching the IDs sent in CreateMultiplayerDurakGame.
    /// </summary>
    Hand handPlayerOne;
    Hand handPlayerTwo;
    /// <summary>
    /// Every accepted play lands in both: tableCards through DumpCard and usedCardsInAttack through
    /// lastUsedCard; the second is what value matching checks.
    /// </summary>
    Hand tableCards;
    Hand usedCardsInAttack;

    /// <summary>
    /// Only this player's clicks are accepted; it flips between 0 and 1 after most accepted plays.
    /// </summary>
    int activePlayer; //0 server - 1 client
    Card lastUsedCard;

    /// <summary>
    /// Stays put when the defender takes and flips only in EndOfAttackingTurnAndSwitch; SetButtons,
    /// GameOver, FillWith6Cards and the take checks all read it to tell attacker from defender.
    /// </summary>
    int attackingPlayer; //0 prvi - 1 drugi

    /// <summary>
    /// Suit of the deck's last card after shuffling; a card of this suit beats any card of another
    /// suit, and hands are sorted by it.
    /// </summary>
    int adutSuit;
    int lastCardNum;

    /// <summary>
    /// Set once the defender has chosen to take while the attacker still holds a matching value;
    /// the attacker then keeps the turn while adding cards.
    /// </summary>
    bool multitakeAllowed;

    /// <summary>
    /// Makes the attacker's pass button hand the table to the defender instead of discarding it.
    /// </summary>
    private bool defenderWillTake;

    public ManagerDurak() { }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Copies positions from the used-card count up to the deck size and sends them to both sides
    /// as list code 3; once the deck is used up the list is empty.
    /// </summary>
    private void RefreshLeftCards()
    {

        restOfCards = new Hand();
        int start = mainDeck.ReturnNumberOfUsedCards();
        int end = mainDeck.ReturnDeckSize();

        for (int i = start; i < end; i++)
        {
            restOfCards.AddCard(mainDeck.ReturnCardOnPosition(i));
        }

        GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcReceiveCards(Hand.HandToJSON(restOfCards), 3);
        GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcReceiveCards(Hand.HandToJSON(restOfCards), 3);
    }

    void Start()
    {

        usedCardsInAttack = new Hand();

        tableCards = new Hand();
        handPlayerOne = new Hand();
        handPlayerTwo = new Hand();

        mainDeck = new Deck(6,false,true);

        mainDeck.ShuffleDeck();

        adutSuit = mainDeck.ReturnLastCard().GetSuit();
        lastCardNum = mainDeck.ReturnLastCard().GetValue();

        Debug.Log("adutSuit: " + mainDeck.ReturnLastCard().getSuitAsString());
        Debug.Log("lastCardNum: " + lastCardNum);


        // Deals alternately, one card to each hand per pass, twelve cards in all.
        for (int i = 0; i < 6; i++)
        {
            handPlayerOne.AddCard(mainDeck.DealCard());

            handPlayerTwo.AddCard(mainDeck.DealCard());
        }

        handPlayerOne.SortBySuit(adutSuit);
        handPlayerTwo.SortBySuit(adutSuit);
    }

    int receivedUsers = 0;

    public void ReceiveMessage(string name)
    {

        Debug.Log("received message from " + name);

        // Counts every call, repeats of the same name included; only the second call starts the
        // match, and later calls start nothing.
        receivedUsers++;
        if (receivedUsers == 2)
        {

            Debug.Log("igra moze da pocne");

            CreateMultiplayerDurakGame();
        }

    }

    private void CreateMultiplayerDurakGame()
    {
        GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetPlayerID(0);
        GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetPlayerID(1);

        RefreshCards();
        // activePlayer and attackingPlayer both start at 0, so the ServerPlayer side opens the
        // first attack.
        RefreshActivePlayer();
    }

    /// <summary>
    /// Each side gets its own hand as code 1, the opponent's as code 0, the table as code 2 and the
    /// undealt cards as code 3. So the server receives handPlayerOne as 1 while the client receives
    /// it as 0.
    /// </summary>
    private void RefreshCards()
    {
        GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcReceiveCards(Hand.HandToJSON(handPlayerOne), 1);
        GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcReceiveCards(Hand.HandToJSON(handPlayerTwo), 0);
        GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcReceiveCards(Hand.HandToJSON(tableCards), 2);

        GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcReceiveCards(Hand.HandToJSON(handPlayerTwo), 1);
        GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcReceiveCards(Hand.HandToJSON(handPlayerOne), 0);
        GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcReceiveCards(Hand.HandToJSON(tableCards), 2);

        RefreshLeftCards();
    }

    private void RefreshActivePlayer()
    {
        if (activePlayer == 0)
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetTurn(true);
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetTurn(false);
        }
        else
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetTurn(false);
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetTurn(true);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }



    public void CreateNewDurakGame(int playerCount, int rules)
    {
        // Fills ManagerCards slots 0, 1 and 2 from the two hands and the table.
        ManagerCards.instance.InitialiseHands(4, 32);

        ManagerCards.instance.PopulateHand(0, handPlayerOne);
        ManagerCards.instance.PopulateHand(1, handPlayerTwo);
        ManagerCards.instance.PopulateHand(2, tableCards);
    }

    /// <summary>
    /// After the turn check, one of three rules applies. With no lastUsedCard, any card opens the
    /// attack. An attacker's later card must repeat a value already played this attack unless
    /// firstCardInAttack is set. A defender must beat lastUsedCard. A rejected card is only logged,
    /// and the turn does not change.
    /// </summary>
    public void UserClickedOnCard(int player, int suit, int value)
    {
        Debug.Log("UserClickedOnCard: " + player);

        if (activePlayer != player)
        {
            Debug.Log("ignore. not his turn");
            return;
        }

        // lastUsedCard is null at the start and after EndOfAttackingTurnAndSwitch, so this is an
        // attack's opening card; the turn and the take button then go to the defender.
        if (lastUsedCard == null) //prvi put
        {
            firstCardInAttack = false;
            DumpCard(player, suit, value);
            Debug.Log("first time any card can be played");

            activePlayer++;
            if (activePlayer > 1)
            {
                activePlayer = 0;
            }

            RefreshActivePlayer();
            SetButtons(2);
            lastUsedCard = new Card(value, suit);
            usedCardsInAttack.AddCard(lastUsedCard);

            if (player != attackingPlayer)
            {
                Debug.Log("GRESKA: Samo prvi moze da napada");
            }
        }
        else if (player == attackingPlayer)
        {
            if (firstCardInAttack == true)
            {
                Debug.Log("first time attack");
                firstCardInAttack = false;
                DumpCard(player, suit, value);


                activePlayer++;
                if (activePlayer > 1)
                {
                    activePlayer = 0;
                }

                RefreshActivePlayer();
                SetButtons(2);
                lastUsedCard = new Card(value, suit);
                usedCardsInAttack.AddCard(lastUsedCard);
            }
            else if (usedCardsInAttack.HandContainsValue(value))
            {
                Debug.Log("user attacked with this value before");

                DumpCard(player, suit, value);

                lastUsedCard = new Card(value, suit);
                usedCardsInAttack.AddCard(lastUsedCard);

                // After the defender chose to take, the attacker keeps the turn, and
                // DefenderClickedOnTake runs again to see whether more matching cards remain.
                // Otherwise the defender must answer the new card.
                if (multitakeAllowed)
                {
                    SetButtons(1);

                    Debug.Log("multitakeAllowed");
                    DefenderClickedOnTake();
                }
                else
                {
                    SetButtons(2);
                    activePlayer++;
                    if (activePlayer > 1)
                    {
                        activePlayer = 0;
                    }
                    RefreshActivePlayer();

                }
            }
            else
            {
                Debug.Log("ERROR: value not used before");
            }

        }
        else
        {
            Debug.Log("last card was: " + lastUsedCard.toString());

            // Example with suit 2 led at value 9: suit 2 value 11 beats it and suit 2 value 7 is
            // rejected. Any adutSuit card beats it when suit 2 is not adutSuit.
            if (lastUsedCard.GetSuit() == suit && lastUsedCard.GetValue() < value)
            {
                Debug.Log("user defended with bigger card same suit");

                DumpCard(player, suit, value);
                // The turn goes back to the attacker before DefenderDefended decides whether the
                // attack goes on.
                activePlayer++;

                if (activePlayer > 1)
                {
                    activePlayer = 0;
                }

                RefreshActivePlayer();

                lastUsedCard = new Card(value, suit);

                usedCardsInAttack.AddCard(lastUsedCard);

                DefenderDefended();
            }
            else if (suit == adutSuit && lastUsedCard.GetSuit() != adutSuit)
            {
                Debug.Log("user defended with adut suit");

                DumpCard(player, suit, value);

                activePlayer++;

                if (activePlayer > 1)
                {
                    activePlayer = 0;
                }

                RefreshActivePlayer();

                lastUsedCard = new Card(value, suit);

                usedCardsInAttack.AddCard(lastUsedCard);
                DefenderDefended();
            }
            else
            {
                Debug.Log("ERROR: card is weaker");
            }
        }

        usedCardsInAttack.PrintValues();
    }

    private void SetButtons(int state)
    {
        // State 0 clears both sides. State 1 gives the attacker button set 1, and state 2 gives
        // the defender button set 2; the other side gets 0 in both.
        if (state == 0)
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetButtons(0);
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetButtons(0);
        }
        else if (state == 1) //samo za attack pass dugme
        {
            if (attackingPlayer == 0)
            {
                GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetButtons(1);
                GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetButtons(0);
            }
            else
            {
                GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetButtons(0);
                GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetButtons(1);
            }
        }
        else if (state == 2) //samo za defense take dugme
        {
            if (attackingPlayer==0)
            {
                GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetButtons(0);
                GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetButtons(2);
            }
            else
            {
                GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetButtons(2);
                GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetButtons(0);
            }
        }
    }

    public void ButtonPassClicked()
    {
        // A pass after the defender chose to take gives the table to the defender; any other pass
        // discards the table and swaps roles.
        if (defenderWillTake)
        {
            defenderWillTake = false;

            Debug.Log("napadac nece vise da baca karte, daj karte defenderu");
            DefenderTakesCards();
        }
        else
        {
            Debug.Log("odbaci karte i promeni napadaca");
            EndOfAttackingTurnAndSwitch();
        }
    }

    public void ButtonTakeClicked()
    {
        DefenderClickedOnTake();
        // Gives the turn back to the attacker once the take is registered.
        activePlayer++;

        if (activePlayer > 1)
        {
            activePlayer = 0;
        }

        RefreshActivePlayer();
    }

    public void GameOver(bool attackerWon)
    {
        // The attacking side receives attackerWon as is, and the other side receives its negation.
        if (attackingPlayer == 0)
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetGameEnd(attackerWon);
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetGameEnd(!attackerWon);
        }
        else
        {
            GameObject.Find("ServerPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetGameEnd(!attackerWon);
            GameObject.Find("ClientPlayer").GetComponent<PlayerControllerInstance>().CallRpcSetGameEnd(attackerWon);

        }
    }

    /// <summary>
    /// Also runs again after each follow-up card while multitakeAllowed is set. An empty attacker
    /// hand means the defender takes the table and the attacker wins. Any attacker card whose value
    /// was used this attack keeps the attacker going with the pass button. With no such card, the
    /// defender takes at once.
    /// </summary>
    public void DefenderClickedOnTake()
    {
        defenderWillTake = true;
        if (attackingPlayer == 0)
        {
            if (this.handPlayerOne.GetCardCount() == 0)
            {
                SetButtons(0);
                Debug.Log("pobedio napadac");
                DefenderTakesCards();
                GameOver(true);
            }
            else
            {
                bool foundIt = false;
                for (int i = 0; i < handPlayerOne.GetCardCount(); i++)
                {
                    int val = handPlayerOne.GetCard(i).GetValue();

                    if (usedCardsInAttack.HandContainsValue(val))
                    {
                        foundIt = true;
                    }


                }

                if (foundIt == true)
                {
                    SetButtons(1);
                    Debug.Log("napadac ima jos mogucnosti, moze i da klikne da odbaci karte");
                    multitakeAllowed = true;
                }
                else
                {
                    SetButtons(0);
                    Debug.Log("napadac nema vise mogucnosti, daj karte defenderu");
                    DefenderTakesCards();
                }
            }
            
        }
        else
        {
            if (this.handPlayerTwo.GetCardCount() == 0)
            {
                SetButtons(0);
                Debug.Log("pobedio napadac");
                DefenderTakesCards();
                GameOver(true);
            }
            else
            {
                bool foundIt = false;
                for (int i = 0; i < handPlayerTwo.GetCardCount(); i++)
                {
                    int val = handPlayerTwo.GetCard(i).GetValue();

                    if (usedCardsInAttack.HandContainsValue(val))
                    {
                        foundIt = true;
                    }
                }

                if (foundIt == true)
                {
                    SetButtons(1);
                    multitakeAllowed = true;
                    Debug.Log("napadac ima jos mogucnosti, moze i da klikne da odbaci karte");
                }
                else
                {

                    SetButtons(0);
                    Debug.Log("napadac nema vise mogucnosti, daj karte defenderu");
                    DefenderTakesCards();
                }
            }
        }

        
    }

    /// <summary>
    /// Moves every table card into the defender's hand, empties the table and the attack history,
    /// and refills the hands. attackingPlayer is unchanged, so the same side attacks again and
    /// opens through the firstCardInAttack branch, because lastUsedCard stays set.
    /// </summary>
    private void DefenderTakesCards()
    {
        firstCardInAttack = true;
        multitakeAllowed = false;
        defenderWillTake = false;

        if (attackingPlayer == 0) //playerOne attack, playerTWo defence
        {
            for (int i = 0; i < tableCards.GetCardCount(); i++)
            {
                handPlayerTwo.AddCard(tableCards.GetCard(i));
            }

            RefreshCards();
        }
        else //playerTWO attack, playerONe defence
        {
            for (int i = 0; i < tableCards.GetCardCount(); i++)
            {
                handPlayerOne.AddCard(tableCards.GetCard(i));
            }

            RefreshCards();
        }

        tableCards = new Hand();
        RefreshCards();
        SetButtons(0);

        usedCardsInAttack = new Hand();

        FillWith6Cards();
    }


    /// <summary>
    /// Counts are taken before any draw, and the attacker draws first. Example: attacker holds 3,
    /// defender 5, two cards left: the attacker gets both and the defender gets none, because each
    /// draw is skipped once the used count reaches the deck size.
    /// </summary>
    private void FillWith6Cards()
    {
        int cardsOnHandOne = handPlayerOne.GetCardCount();
        int cardsOnHandTwo = handPlayerTwo.GetCardCount();

        if (attackingPlayer == 0) //player one attack, player two defence
        {
            if (cardsOnHandOne < 6)
            {
                for (int i = 0; i < (6 - cardsOnHandOne); i++)
                {
                    if (mainDeck.ReturnNumberOfUsedCards() == mainDeck.ReturnDeckSize()) //nema vise karata
                    {

                    }
                    else
                    {
                        handPlayerOne.AddCard(mainDeck.DealCard());
                    }
                }
            }

            if (cardsOnHandTwo < 6)
            {
                for (int i = 0; i < (6 - cardsOnHandTwo); i++)
                {
                    if (mainDeck.ReturnNumberOfUsedCards() == mainDeck.ReturnDeckSize()) //nema vise karata
                    {

                    }
                    else
                    {
                        handPlayerTwo.AddCard(mainDeck.DealCard());
                    }
                }
            }
        }
        else //player two attack, player one defence
        {
            if (cardsOnHandTwo < 6)
            {
                for (int i = 0; i < (6 - cardsOnHandTwo); i++)
                {
                    if (mainDeck.ReturnNumberOfUsedCards() == mainDeck.ReturnDeckSize()) //nema vise karata
                    {

                    }
                    else
                    {
                        handPlayerTwo.AddCard(mainDeck.DealCard());
                    }
                }
            }

            if (cardsOnHandOne < 6)
            {
                for (int i = 0; i < (6 - cardsOnHandOne); i++)
                {
                    if (mainDeck.ReturnNumberOfUsedCards() == mainDeck.ReturnDeckSize()) //nema vise karata
                    {

                    }
                    else
                    {
                        handPlayerOne.AddCard(mainDeck.DealCard());
                    }
                }
            }
        }

        // Both hands are sorted and sent out again even when nothing was drawn.
        handPlayerOne.SortBySuit(adutSuit);
        handPlayerTwo.SortBySuit(adutSuit);

        RefreshCards();
    }

    private void AttackerPlayedAllPosibleCards()
    {
        return;
    }

    /// <summary>
    /// Runs after a beat, with the turn already back at the attacker. The attacker's empty hand is
    /// checked first, so if both hands are empty the attacker wins. With cards left, a matching
    /// value gives the attacker the pass button; otherwise the round ends.
    /// </summary>
    private void DefenderDefended()
    {


        if (attackingPlayer == 0)
        {
            if (handPlayerOne.GetCardCount() == 0)
            {
                Debug.Log("pobedio napadac");
                GameOver(true);
                SetButtons(0);
            }
            else if (handPlayerTwo.GetCardCount() == 0)
            {

                Debug.Log("pobedio defender");
                GameOver(false);
                SetButtons(0);
            }
            else
            {
                bool foundIt = false;
                for (int i = 0; i < handPlayerOne.GetCardCount(); i++)
                {
                    if (usedCardsInAttack.HandContainsValue(handPlayerOne.GetCard(i).GetValue()))
                    {
                        foundIt = true;
                    }
                }

                if (foundIt == true)
                {
                    Debug.Log("napadac ima jos mogucnosti, moze i da klikne da odbaci karte");
                    SetButtons(1);
                }
                else
                {

                    Debug.Log("napadac nema vise mogucnosti, odbaci karte");
                    EndOfAttackingTurnAndSwitch();
                }
            }
        }
        else
        {
            if (handPlayerTwo.GetCardCount() == 0)
            {

                Debug.Log("pobedio napadac");
                GameOver(true);
            }
            else if (handPlayerOne.GetCardCount() == 0)
            {
                Debug.Log("pobedio defender");
                GameOver(false);
            }
            else
            {
                bool foundIt = false;
                for (int i = 0; i < handPlayerTwo.GetCardCount(); i++)
                {
                    if (usedCardsInAttack.HandContainsValue(handPlayerTwo.GetCard(i).GetValue()))
                    {
                        foundIt = true;
                    }
                }

                if (foundIt == true)
                {
                    Debug.Log("napadac ima jos mogucnosti, moze i da klikne da odbaci karte");
                    SetButtons(1);
                }
                else
                {

                    Debug.Log("napadac nema vise mogucnosti, odbaci karte");
                    EndOfAttackingTurnAndSwitch();
                }
            }
        }
    }

    private void EndOfAttackingTurnAndSwitch()
    {
        Debug.Log("EndOfAttackingTurnAndSwitch");
        tableCards = new Hand();
        

        // The refill runs before attackingPlayer flips, so the outgoing attacker draws first.
        RefreshCards();
        FillWith6Cards();
        SetButtons(0);

        defenderWillTake = false;
        multitakeAllowed = false;
        attackingPlayer++;
        if (attackingPlayer > 1)
        {
            attackingPlayer = 0;
        }
        activePlayer = attackingPlayer;
        RefreshActivePlayer();

        // Clearing lastUsedCard makes the new attacker's next card an opening card.
        lastUsedCard = null;
        firstCardInAttack = true;
        usedCardsInAttack = new Hand();
    }

    private void DumpCard(int currPlayer, int suit, int value)
    {
        // Builds a new Card for the table, removes the hand's card by suit and value, then sends
        // all lists out again.
        Card card = new Card(value, suit);
        tableCards.AddCard(card);

        if (currPlayer == 0)
        {
            handPlayerOne.RemoveCard(suit, value);
        }
        else
        {
            handPlayerTwo.RemoveCard(suit, value);
        }

        RefreshCards();
    }

    public void DrawNewCard()
    {
        // Deals one deck card to activePlayer's hand and sorts that hand by adutSuit.
        if (activePlayer == 0)
        {
            handPlayerOne.AddCard(mainDeck.DealCard());
            handPlayerOne.SortBySuit(adutSuit);

            RefreshCards();
        }
        else
        {
            handPlayerTwo.AddCard(mainDeck.DealCard());
            handPlayerTwo.SortBySuit(adutSuit);

            RefreshCards();
        }

        RefreshCards();
    }
}

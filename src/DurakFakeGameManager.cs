/*
 * Sets up and deals a two-hand match between the player and the bot. Two seconds after Start it
 * builds and shuffles a deck and takes the trump suit from the deck's last card. It publishes that
 * suit to CardControllerScript, deals six cards to each side alternately and starts the player's
 * turn. The refill methods top hands up to six cards from the same deck. Any draw from an
 * exhausted deck sets noMoreCards and schedules a delayed game-over check. That check judges the
 * result by the child counts of the two hand holder objects.
 */
using UnityEngine;
using UnityEngine.UI;


public class DurakFakeGameManager : MonoBehaviour
{

    public static DurakFakeGameManager instance;

    [Header("Deck")]
    public GameObject waitLoader;

    /// <summary>
    /// Shared by every dealing method. It is assigned only in InitializeGameplay, so refills and
    /// GetNumberOfLeftCards need that method to have run first.
    /// </summary>
    Deck mainDeck;
    /// <summary>
    /// Set true by any draw from an exhausted deck; only InitializeGameplay sets it back to false.
    /// </summary>
    public bool noMoreCards;
    Deck initialDeck;
    Hand restOfCards;
    Hand handPlayerOne;
    Hand handPlayerTwo;
    Hand tableCards;
    Hand usedCardsInAttack;

    /// <summary>
    /// activePlayer and attackingPlayer both toggle between 0 and 1.
    /// </summary>
    int activePlayer;
    Card lastUsedCard;
    int attackingPlayer;
    /// <summary>
    /// Used as an index into adutSuitIcons, so that array needs an entry for every suit value.
    /// </summary>
    int adutSuit;
    int lastCardNum;
    bool multitakeAllowed;
    bool defenderWillTake;

    [Header("Hands")]
    public HandHolder playerHandHolder;
    public HandHolder enemyHandHolder;

    public GameObject[] adutSuitIcons;
    bool firstCardInAttack = true;

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {
        // The setup waits 2 s; the deck and hands stay unset until then.
        Invoke("InitializeGameplay", 2f);


    }
    public void InitializeGameplay()
    {
        
        waitLoader.SetActive(false);
        noMoreCards = false;
        usedCardsInAttack = new Hand();
        tableCards = new Hand();
        handPlayerOne = new Hand();
        handPlayerTwo = new Hand();

        mainDeck = new Deck(6, false, true);
        mainDeck.ShuffleDeck();

        // Read after shuffling, so the trump is the suit of whichever card ends up last. The
        // static CardControllerScript.adutSuit is what the bot's attack code compares suits
        // against.
        adutSuit = mainDeck.ReturnLastCard().GetSuit();
        adutSuitIcons[adutSuit].SetActive(true);
        CardControllerScript.adutSuit = adutSuit;
        lastCardNum = mainDeck.ReturnLastCard().GetValue();

        initialDeck = mainDeck;

        Initial3DCardHolder.instance.SetStardDeck(mainDeck);


        Debug.Log("adutSuit: " + mainDeck.ReturnLastCard().getSuitAsString());
        Debug.Log("lastCardNum: " + lastCardNum);
        // Six rounds of one card each, with the player drawing first in each round: twelve cards
        // in all.
        for (int i = 0; i < 6; i++)
        {
            handPlayerOne.AddCard(mainDeck.DealCard());
            handPlayerTwo.AddCard(mainDeck.DealCard());
        }
        playerHandHolder.SetCurrentHand(handPlayerOne);
        enemyHandHolder.SetCurrentHand(handPlayerTwo);
        Invoke("StartFirstTurn", 2.5f);

        CardsLeftChanged(mainDeck.CardsLeft());
    }
    void StartFirstTurn()
    {
        GameplayTimeController.instance.PlayerStartedTurn();
    }

    #region NETWORK
    private void CardsLeftChanged(int leftCards)
    {
        Initial3DCardHolder.instance.SetLeftCards(leftCards);
    }
    #endregion

    /// <summary>
    /// Toggles 0 and 1.
    /// </summary>
    void SwitchActivePlayer()
    {
        activePlayer++;
        if (activePlayer > 1)
        {
            activePlayer = 0;
        }
        RefreshActivePlayer();
    }
    /// <summary>
    /// Flips the active player and the attacker together, so the two values keep the same relation.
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

    void RefreshActivePlayer()
    {

    }

    /// <summary>
    /// Each side needs 6 minus its count, never below 0. Draws alternate: index i goes to the
    /// player when i % 2 equals playerFirst, and to the other side once one side is full. Example:
    /// counts 4 and 5 with playerFirst 0 give needs of 2 and 1; draws go player, bot, player. A
    /// playerFirst other than 0 or 1 means the bot always draws first.
    /// </summary>
    public void RefillHandsWithCards(int playerCount, int botCount, int playerFirst)
    {
        int numberOfCardsToAdd = 6 - playerCount;
        int numberOfCardsToEnemyAdd = 6 - botCount;
        if (numberOfCardsToAdd < 0)
        {
            numberOfCardsToAdd = 0;
        }
        if (numberOfCardsToEnemyAdd < 0)
        {
            numberOfCardsToEnemyAdd = 0;
        }
        int cardsToRefill = numberOfCardsToAdd + numberOfCardsToEnemyAdd;

        Hand playerHand = new Hand();
        Hand enemyHand = new Hand();
        Debug.Log("RefillHandsWithCards");
        for (int i = 0; i < cardsToRefill; i++)
        {
            if (i % 2 == playerFirst)
            {
                if (numberOfCardsToAdd > 0)
                {
                    // The deck counts as exhausted when its used-card count equals its size.
                    if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
                    {
                        playerHand.AddCard(mainDeck.DealCard());
                        numberOfCardsToAdd--;
                    }
                    else
                    {
                        // Every failed draw sets the flag; the game-over check runs once, after the last.
                        Debug.Log("no more cards");
                        noMoreCards = true;
                        CheckGameOver();
                    }

                }
                else if (numberOfCardsToEnemyAdd > 0)
                {
                    if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
                    {
                        enemyHand.AddCard(mainDeck.DealCard());
                        numberOfCardsToEnemyAdd--;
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
            else
            {
                if (numberOfCardsToEnemyAdd > 0)
                {
                    if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
                    {
                        enemyHand.AddCard(mainDeck.DealCard());
                        numberOfCardsToEnemyAdd--;
                    }
                    else
                    {
                        Debug.Log("no more cards");
                        noMoreCards = true;
                        CheckGameOver();
                    }

                }
                else if (numberOfCardsToAdd > 0)
                {
                    if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
                    {
                        playerHand.AddCard(mainDeck.DealCard());
                        numberOfCardsToAdd--;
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
        // Dealt cards are collected in local hands and passed to the holders in one call after the
        // loop.
        playerHandHolder.AdCardsToCurrentHand(playerHand);
        enemyHandHolder.AdCardsToCurrentHand(enemyHand);
        CardsLeftChanged(mainDeck.CardsLeft());
    }
    /// <summary>
    /// Tops the player up to six cards. A count of six or more leaves the loop empty, so nothing is
    /// dealt.
    /// </summary>
    public void PlayerRequestedNewCards(int count, string playerName)
    {

        int numberOfCardsToAdd = 6 - count;
        Hand playerHand = new Hand();

        for (int i = 0; i < numberOfCardsToAdd; i++)
        {


            if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
            {
                playerHand.AddCard(mainDeck.DealCard());
            }
            else
            {
                Debug.Log("no more cards");
                noMoreCards = true;
                CheckGameOver();
            }

        }
        playerHandHolder.AdCardsToCurrentHand(playerHand);

        CardsLeftChanged(mainDeck.CardsLeft());

    }

    /// <summary>
    /// Same top-up as PlayerRequestedNewCards, but the cards go to the enemy hand holder.
    /// </summary>
    public void BotRequestedNewCards(int count, string name)
    {

        int numberOfCardsToAdd = 6 - count;
        Hand playerHand = new Hand();

        for (int i = 0; i < numberOfCardsToAdd; i++)
        {
            if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
            {
                playerHand.AddCard(mainDeck.DealCard());
            }
            else
            {
                Debug.Log("no more cards");
                noMoreCards = true;
                CheckGameOver();
            }

        }
        enemyHandHolder.AdCardsToCurrentHand(playerHand);

        CardsLeftChanged(mainDeck.CardsLeft());

    }

    public int GetNumberOfLeftCards()
    {
        return mainDeck.CardsLeft();
    }

    /// <summary>
    /// Cancels any pending check and schedules a new one, so it runs 0.5 s after the most recent
    /// call.
    /// </summary>
    void CheckGameOver()
    {
        CancelInvoke("ReallyCheckGameOver");
        Invoke("ReallyCheckGameOver", 0.5f);
    }

    /// <summary>
    /// Finds the hand holders by object name, so objects named HandHolderPlayer and HandHolderEnemy
    /// must exist. Both empty is a draw, an empty player hand a win, and an empty bot hand a loss.
    /// If both still hold cards, nothing happens.
    /// </summary>
    void ReallyCheckGameOver()
    {
        int playerCount = GameObject.Find("HandHolderPlayer").transform.childCount;
        int botCount = GameObject.Find("HandHolderEnemy").transform.childCount;
        if (playerCount == 0 && botCount == 0)
        {
            Debug.Log("its a draw");
            MatchControllFakeGame.instance.DrawGame();
        }
        else if (playerCount == 0)
        {
            Debug.Log("Player won");
            MatchControllFakeGame.instance.Celebrate();
        }
        else if (botCount == 0)
        {
            Debug.Log("bot won");
            MatchControllFakeGame.instance.Moan();
        }
    }

  
    public void GameOver()
    {
        
    }
}

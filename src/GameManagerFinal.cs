/*
 * Runs a two-player card game: on Start it looks up both players' PlayerManagerFinal components,
 * shuffles a deck, deals six cards to each player in turn and records the suit and value of the
 * deck's last card. Two indices, activePlayer and attackingPlayer, each 0 or 1, decide whose turn
 * it is and who attacks, and each change to them ends in RefreshActivePlayer, which pushes those
 * flags to both managers. Players call the public handlers (drop, pass, take, give), which check
 * for game over, clear the shared talon through TalonControllerFinal.instance, top hands back up
 * from the deck and move the turn on.
 */
using UnityEngine;

public class GameManagerFinal : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other components can reach it from their Start onward; a later instance
    /// overwrites it.
    /// </summary>
    public static GameManagerFinal instance = null;

    public GameObject player1Object, player2Object;
    PlayerManagerFinal player1Manager, player2Manager;

    /// <summary>
    /// activePlayer and attackingPlayer both start at 0, so player 1 moves first and attacks first.
    /// </summary>
    int maxCardCount = 6, activePlayer, attackingPlayer;

    Deck mainDeck;
    /// <summary>
    /// Static so it is read without the instance; taken from the last card of the shuffled deck.
    /// </summary>
    public static int adutSuit;
    int lastCardNum;

    /// <summary>
    /// Static flag, set true by Take and false by Give.
    /// </summary>
    public static bool defenderWillTake;

    void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Must run before InitializeGame, which deals into the managers looked up here.
        CreateSingleOrBot();
        InitializeGame();
    }

    void CreateSingleOrBot()
    {
        player1Manager = player1Object.GetComponent<PlayerManagerFinal>();
        player2Manager = player2Object.GetComponent<PlayerManagerFinal>();
    }

    void InitializeGame()
    {
        Hand player1InitialHand = new Hand();
        Hand player2InitialHand = new Hand();
        mainDeck = new Deck(6, false, true);
        mainDeck.ShuffleDeck();
        // Read after shuffling, so this suit changes from game to game.
        adutSuit = mainDeck.ReturnLastCard().GetSuit();
        lastCardNum = mainDeck.ReturnLastCard().GetValue();
        // Dealing alternates: with maxCardCount 6, player 1 gets the 1st, 3rd and so on up to the
        // 11th card dealt, and player 2 gets the even-numbered ones.
        for (int i = 0; i < maxCardCount; i++)
        {
            player1InitialHand.AddCard(mainDeck.DealCard());
            player2InitialHand.AddCard(mainDeck.DealCard());
        }
        player1Manager.InitializeHand(player1InitialHand);
        player2Manager.InitializeHand(player2InitialHand);
        RefreshActivePlayer();
        Debug.Log("InitializeGame");
    }

    void SwitchActivePlayer()
    {
        // Toggles between the two players: 0 becomes 1, 1 becomes 0.
        activePlayer++;
        if (activePlayer > 1)
        {
            activePlayer = 0;
        }
        RefreshActivePlayer();
    }

    public void SwitchAttackingPlayer()   // if defender beats attacker's card
    {
        // SwitchActivePlayer already refreshes once; the refresh at the end pushes the new
        // attacker as well.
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
        if (activePlayer == 0)
        {
            player1Manager.isMyTurn = true;
            player2Manager.isMyTurn = false;
        }
        else
        {
            player1Manager.isMyTurn = false;
            player2Manager.isMyTurn = true;
        }
        if (attackingPlayer == 0)
        {
            player1Manager.amIAttacking = true;
            player2Manager.amIAttacking = false;
        }
        else
        {
            player1Manager.amIAttacking = false;
            player2Manager.amIAttacking = true;
        }
        player1Manager.MyStateChanged();
        player2Manager.MyStateChanged();
    }

    bool CheckForGameOver()
    {
        bool gameOver = false;
        // Both hand checks run, so if both hands are empty each game-over handler is called.
        if (mainDeck.ReturnNumberOfUsedCards() == mainDeck.ReturnDeckSize())  // a hand left empty wins only once the deck is done
        {
            if (player1Manager.myHand.GetCardCount() == 0)
            {
                gameOver = true;
                GameOverPlayer1Won();
            }
            if (player2Manager.myHand.GetCardCount() == 0)
            {
                gameOver = true;
                GameOverPlayer2Won();
            }
        }
        
        return gameOver;
    }

    void GameOverPlayer1Won()
    {

    }

    void GameOverPlayer2Won()
    {

    }

    public void PlayerDropedAttackingCards()
    {
        // When the game is over the turn stays where it is.
        if (CheckForGameOver())
        {
             return;
        }
        SwitchActivePlayer();
    }

    public void PlayerDropedDefendingCard()
    {
        
        if (CheckForGameOver())
        {
            return;
        }
        // If the attacker has no cards left, the round ends as a pass instead of handing the turn
        // back.
        if (CheckAutoPass() == false)
        {
            SwitchActivePlayer();
        }
        else
        {
            AutomaticPass();
        }
        
    }

     void RefillPlayersWithCards()
    {
        // The count is read once before the loop, so the bound stays fixed while cards are added.
        // Player 1 is filled first: needing 4 cards with 3 left in the deck, player 1 takes all 3
        // and player 2 gets none.
        int player1Cards = player1Manager.myHand.GetCardCount();
        if (player1Cards < 6)
        {
            for (int i = 0; i < 6 - player1Cards; i++)
            {
                DealCardToPlayer(player1Manager);
            }
        }
        int player2Cards = player2Manager.myHand.GetCardCount();
        if (player2Cards < 6)
        {
            for (int i = 0; i < 6 - player2Cards; i++)
            {
                DealCardToPlayer(player2Manager);
            }
        }
    }

     void DealCardToPlayer(PlayerManagerFinal player)
    {
        // The deck counts as exhausted when the used count equals its size; further requests only
        // log.
        if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
        {
            player.TakeCard(mainDeck.DealCard());
        }
        else
        {
            Debug.Log("no more cards");
        }
    }

     // this function solves the problem of one of the players not having any cards left after picking them off the talon
    bool CheckAutoPass()
    {
        if (attackingPlayer == 0)
        {
            if (player1Manager.myHand.GetCardCount() == 0)
            {
                return true;
            }
        }
        else
        {
            if (player2Manager.myHand.GetCardCount() == 0)
            {
                return true;
            }
        }

        return false;
    }

    public void AutomaticPass()
    {
        // The talon is cleared and hands are refilled before the attacker flips.
        TalonControllerFinal.instance.ClearTalon();
        RefillPlayersWithCards();
        if (attackingPlayer == 0)   // attacker switches
        {
            attackingPlayer = 1;
        }
        else
        {
            attackingPlayer = 0;
        }
        // SwitchActivePlayer also refreshes, so the new attackingPlayer reaches both managers.
        SwitchActivePlayer();  // activePlayer now gets a chance to play or pass
    }

    public void PlayerClickedOnPass()
    {
        TalonControllerFinal.instance.ClearTalon();
        RefillPlayersWithCards();
        if (attackingPlayer == 0)  // attacker switches
        {
            attackingPlayer = 1;
        }
        else
        {
            attackingPlayer = 0;
        }
        SwitchActivePlayer();  // activePlayer now gets a chance to play or pass
    }

    public void PlayerClickedOnTake()
    {
        // The turn goes back to the other player; the flag stays set until Give clears it.
        defenderWillTake = true;
        SwitchActivePlayer();
    }

    public void PlayerClickedOnGive()
    {
        defenderWillTake = false;
        // Talon cards go to the defender before ClearTalon runs. attackingPlayer and activePlayer
        // are left unchanged, so RefreshActivePlayer only pushes the current state again.
        TransferCardsToDefFromTalon();
        TalonControllerFinal.instance.ClearTalon();
        RefillPlayersWithCards();
        RefreshActivePlayer();
    }

    void TransferCardsToDefFromTalon()
    {
        Hand attack = TalonControllerFinal.instance.ReturnAllAttackCardsOnTalon();
        Hand def = TalonControllerFinal.instance.ReturnAllDefCardsOnTalon();
        // The defender is the player who is not attacking: attacker index 1 means player 1
        // defends.
        if (attackingPlayer == 1)
        {
            TransferHandToPlayer(player1Manager, attack);
            TransferHandToPlayer(player1Manager, def);
        }
        else
        {
            TransferHandToPlayer(player2Manager, attack);
            TransferHandToPlayer(player2Manager, def);
        }
    }

    void TransferHandToPlayer(PlayerManagerFinal player, Hand h)
    {
        for (int i = 0; i < h.GetCardCount(); i++)
        {
            // Cards whose suit is 4 are skipped and not given to the player.
            if (h.GetCard(i).GetSuit() != 4)
            {
                player.TakeCard(h.GetCard(i));
            }
        }
    }
}

/*
 * Drives one player's side of a local two-player card game. It turns mouse presses on that
 * player's hand into clicks or drags, checks a dragged selection against the talon's rules, and
 * drops accepted cards through the talon controller and the local user controller. Input flows
 * through Update: a press records the card, holding past 0.2 s starts a drag, and release either
 * toggles the selection or calls CardDraged, which validates with CheckIfDragSuccessful and then
 * drops the cards or returns them. News about the opponent arrives through the public Received and
 * EnemyDropt methods, which update the hand holders and choose which of the pass, take and give
 * buttons to show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Firebase.Database;
using Firebase;
using System;
using TMPro;
using UnityEngine.Networking;
public class SinglePlayerCardController : MonoBehaviour
{

   
    public GameObject localPlayer;
    public Camera HudCamera;
    /// <summary>
    /// Static, so every instance shares one value. Start and ReceivedAdutSuit both overwrite it,
    /// and the last write wins.
    /// </summary>
    public static int adutSuit = 0;
    /// <summary>
    /// Object under the pointer at the last press. It is compared with the object under the pointer
    /// at release to tell a click from a press that ended elsewhere.
    /// </summary>
    private Transform rez2dKamera = null;
    private bool isUserHoldingCard = false;
    private bool thereWasDraging = false;
    /// <summary>
    /// Unscaled time of the press, so the 0.2 s drag threshold is not affected by Time.timeScale.
    /// </summary>
    private float timeOfClick;
    private Transform currentCard;
    private Card currentCardInstance;
    
    private bool startedDraging = false;
    /// <summary>
    /// Transforms of the currently selected cards. After StartDragingCards they are ordered by x
    /// position, largest first, and the list is emptied after a successful drop.
    /// </summary>
    private List<Transform> selectedCards;

    
    public HandHolder playerHandHolder;
    public HandHolder enemyHandHolder;
    public DragingHandHolder dragingHandHolder;

    
    public SinglePlayerTalonController talonController;
    public GameObject buttonPass;
    public GameObject buttonTake;
    public GameObject buttonGive;
    private bool multiDragEnabled = true;
    private Deck mainDeck;
    /// <summary>
    /// Set when a drag began on a card that was not yet selected. A refused drop can then deselect
    /// just that card (lastCard) while earlier selections stay.
    /// </summary>
    private bool unselectLastCard = false;
    private Transform lastCard;

    public bool enemyClickedOnTake;
    /// <summary>
    /// While true, Update ignores all mouse input and the take button is kept hidden.
    /// </summary>
    public bool playerClickedOnTake;
    public bool isPlayerTurn = true;
    /// <summary>
    /// Update ignores mouse input while this is false.
    /// </summary>
    public bool isHisTurn = true; //da li je trenutno moj potez?
    /// <summary>
    /// Picks the rule set in CheckIfDragSuccessful and the branch in DropCards. When false,
    /// starting a drag also tells the talon which card is defending.
    /// </summary>
    public bool isPlayerAttacking = true;

    private string pom = string.Empty;

    /// <summary>
    /// When true, SetPlayerButtons does nothing, and an enemy attack is answered at once by taking.
    /// </summary>
    public bool isBot = false;

    public void ReceivedAdutSuit(int suit)
    {
        Debug.Log("ReceivedAdutSuit");
        adutSuit = suit;
    }

    public void ReceivedPlayerCards(Hand receivedHand)
    {
        playerHandHolder.SetCurrentHand(receivedHand);
    }

    public void ReceivedEnemyCards(Hand receivedHand)
    {
        enemyHandHolder.SetCurrentHand(receivedHand);
    }

    public void AddCardsToPlayerHand(Hand receivedHand)
    {
        playerHandHolder.AdCardsToCurrentHand(receivedHand);
    }
    public void AddCardsToEnemyHand(Hand receivedHand)
    {
        enemyHandHolder.AdCardsToCurrentHand(receivedHand);
    }

    /// <summary>
    /// Runs after the opponent attacks. The take button shows only if the talon's CheckTake allows
    /// it and this player has not already taken; otherwise every button hides. A bot takes
    /// immediately, after the enemy hand has been refreshed.
    /// </summary>
    public void EnemyDroptAttackingCards(Hand receivedHand)
    {
        
        Debug.Log("single EnemyDroptAttackingCards");
        bool isTake = talonController.CheckTake();

        if (playerClickedOnTake)
        {
            SetPlayerButtons(0);
        }
        else
        {
            if (isTake) {
                Debug.Log("ukljuci take dugme");
                SetPlayerButtons(2);
            }
            else
            {
                SetPlayerButtons(0);
            }
        }
        enemyHandHolder.HandChanged();

        if (isBot)
        {
            Debug.Log("bot play defensive move");
            BotDidntPlayDefenceMove();
        }
    }
    private void BotPlayDefenceMove(Hand receivedHand)
    {
        StartCoroutine(ZakasniBota(receivedHand));
        
    }

    IEnumerator ZakasniBota(Hand receivedHand)
    {
        Debug.Log("Promeni decidion");
        yield return new WaitForSeconds(2);

        for (int i = 0; i < playerHandHolder.transform.childCount; i++)
        {
            Debug.Log("BotPlayDefenceMove:  " + i);
            currentCard = playerHandHolder.transform.GetChild(i);
            talonController.StartedDragingDefendCard(playerHandHolder.transform.GetChild(i));

            CardDraged(playerHandHolder.transform.GetChild(i).name);
        }



        talonController.BotFinishedDefending();
    }

    public void BotDidntPlayDefenceMove()
    {
        // Takes through the local SinglePlayerUserController's ClickedOnTake handler.
        localPlayer.GetComponent<SinglePlayerUserController>().ClickedOnTake();
    }


    

    /// <summary>
    /// When the opponent has already taken, the give button wins over pass. Pass shows only if the
    /// talon's CheckPass allows it; otherwise every button hides.
    /// </summary>
    public void EnemyDroptDefendingCard(Card receivedCard, string childName)
    {
        if (isBot) //ako je bot, dozvoli mu da ide i dalje u napad
        {
            Debug.Log("bot moze dalje da napada");
            return;
        }
        //neko od napadatova je baci kartu
        bool isPass = talonController.CheckPass();


        if (enemyClickedOnTake)
        {
            SetPlayerButtons(3);
        }
        else
        {
            if (isPass)
            {
                Debug.Log("ukljuci pass dugme");
                SetPlayerButtons(1);
            }
            else
            {
                SetPlayerButtons(0);
            }

        }
       
    }


    public void ReceivedEnemyCardSelected(int cardIndex)
    {
       

        enemyHandHolder.ToggleCardSelection(cardIndex);
    }

    /// <summary>
    /// Selection and deselection both toggle the same card, so the enemy hand stays in step only if
    /// the two messages arrive in matching pairs.
    /// </summary>
    public void ReceivedEnemyCardDeselected(int cardIndex)
    {
       

        enemyHandHolder.ToggleCardSelection(cardIndex);
    }



    /// <summary>
    /// Shows at most one button: 0 shows none, 1 pass, 2 take and 3 give. Any other value leaves
    /// the buttons as they are.
    /// </summary>
    public void SetPlayerButtons(int state)
    {
        if (isBot)
        {
            return;
        }

        if(state == 0)
        {
            buttonPass.SetActive(false);
            buttonTake.SetActive(false);
            buttonGive.SetActive(false);
        }
        else if(state == 1)
        {
            buttonPass.SetActive(true);
            buttonTake.SetActive(false);
            buttonGive.SetActive(false);
        }
        else if(state == 2)
        {
            buttonPass.SetActive(false);
            buttonTake.SetActive(true);
            buttonGive.SetActive(false);
        }
        else if(state == 3)
        {
            buttonPass.SetActive(false);
            buttonTake.SetActive(false);
            buttonGive.SetActive(true);
        }
    }
    public void SetGameStatus(string status)
    {
    }

    void Start()
    {
        selectedCards = new List<Transform>();


       
        Hand enemyCards = new Hand();
        Hand playerCards = new Hand();

        // A deck separate from the one the manager deals from; the Z shortcut in Update draws from
        // this one.
        mainDeck = new Deck(6, false, true);


        // shuffle the cards
        mainDeck.ShuffleDeck();
        // declare a new card that will have value of last card - which will be adutsuit
        adutSuit = mainDeck.ReturnLastCard().GetSuit();
        for (int i=0; i<6; i++)
        {
            playerCards.AddCard(mainDeck.DealCard());
            enemyCards.AddCard(mainDeck.DealCard());
        }
    }


    void Update()
    {
        // Checked before the turn and take guards, so releasing Z adds two cards from this
        // controller's deck to the player's hand at any time.
        if (Input.GetKeyUp(KeyCode.Z))
        {
            Hand receivedHand = new Hand();
            receivedHand.AddCard(mainDeck.DealCard());
            receivedHand.AddCard(mainDeck.DealCard());
            playerHandHolder.AdCardsToCurrentHand(receivedHand);
        }

        // Returning here also skips release handling, so a drag in progress is not finished while
        // input is blocked.
        if (playerClickedOnTake)
        {
            return;
        }

        if (!isHisTurn) {

            return;
        }
        if (Input.GetMouseButtonDown(0))
        {
            rez2dKamera = RaycastFunct2DCamera(Input.mousePosition);
            Debug.Log(rez2dKamera);

            // A card is grabbed only if its parent is this controller's own hand: HandHolderPlayer
            // for the Player1 controller, HandHolderEnemy for the Player2 controller. A raycast
            // miss returns this object, whose name fails the CardInstance test.
            if (rez2dKamera.name.Contains("CardInstance") &&  rez2dKamera.parent.name == "HandHolderPlayer" && this.name == "SinglePlayerCardControllerPlayer1")
            {
                Debug.Log("klik dole na kartu single player");
                isUserHoldingCard = true;
                currentCard = rez2dKamera;
                currentCardInstance = currentCard.GetComponent<CardInstanceHolder>().ReturnCard();
                timeOfClick = Time.realtimeSinceStartup;
            }
            else if (rez2dKamera.name.Contains("CardInstance") && rez2dKamera.parent.name == "HandHolderEnemy" && this.name == "SinglePlayerCardControllerPlayer2")
            {
                Debug.Log("klik gore na kartu single player");
                isUserHoldingCard = true;
                currentCard = rez2dKamera;
                currentCardInstance = currentCard.GetComponent<CardInstanceHolder>().ReturnCard();
                timeOfClick = Time.realtimeSinceStartup;
            }
        }

        else if (Input.GetMouseButton(0))
        {

            // Holding longer than 0.2 s turns the press into a drag, and startedDraging makes
            // StartDragingCards run once per press. Example: pressed at 3.00, still held at 3.15
            // does nothing, while at 3.25 the drag starts.
            if (isUserHoldingCard == true && (Time.realtimeSinceStartup - timeOfClick) > 0.2f)
            {
                thereWasDraging = true;
                if (startedDraging == false)
                {
                    startedDraging = true;
                    StartDragingCards();
                }
            }

        }
        else if (Input.GetMouseButtonUp(0))
        {
            Transform rez2dFree = RaycastFunct2DCamera(Input.mousePosition);

            // A click needs the same object under the pointer at press and release and no drag. A
            // short press released over another object counts as neither a click nor a drag.
            if (rez2dKamera == rez2dFree && isUserHoldingCard && thereWasDraging == false)
            {
                Debug.Log("klik na kartu");

              

                CardClicked();
            }
            if (thereWasDraging == true)
            {
                Debug.Log("drag ended");

                // The name of whatever lies under the release point is the drop target, for
                // example TalonCollider for an attack.
                CardDraged(rez2dFree.name);
                
            }

            // Reset on every release, whether or not a card was grabbed.
            thereWasDraging = false;
            startedDraging = false;
            isUserHoldingCard = false;

        }
    }

    /// <summary>
    /// The grabbed card joins the selection if needed. The selection is then ordered, handed to the
    /// dragging holder, and its colliders are turned off.
    /// </summary>
    private void StartDragingCards()
    {
        if (selectedCards.Contains(currentCard) == false)
        {
            unselectLastCard = true;
            lastCard = currentCard;

            // Selecting the grabbed card here and keeping it in lastCard lets CardDraged undo only
            // this selection if the drop is refused.
            currentCard.GetComponent<CardInstanceHolder>().CardClicked();
            selectedCards.Add(currentCard);
        }

        SortByPosition();


        dragingHandHolder.SetCurrentHandForDraging(selectedCards);
        // With the selected cards' colliders off, the release raycast in Update passes through
        // them to whatever collider lies beneath.
        DisableColisionOnCards();
        if (!isPlayerAttacking)
        {
            talonController.StartedDragingDefendCard(currentCard);
        }
    }

    private void DisableColisionOnCards()
    {
        for (int i = 0; i < selectedCards.Count; i++)
        {
             selectedCards[i].GetComponent<BoxCollider>().enabled = false;
        }

    }
    private void EnableColisionOnCards()
    {
        for (int i = 0; i < selectedCards.Count; i++)
        {
            selectedCards[i].GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Selection sort by x, largest first: each pass moves the card with the greatest x into the
    /// new list. Example: x values 1, 3, 2 give the order 3, 2, 1. On equal x the earlier card
    /// wins, because the comparison is strict.
    /// </summary>
    private void SortByPosition()
    {
        List<Transform> cardsSorted = new List<Transform>();

        while (selectedCards.Count > 0)
        {
            int current = 0;
            Transform currentMax = selectedCards[0];
            for (int i = 1; i < selectedCards.Count; i++)
            {
                var newValue = selectedCards[i];
                
                if (currentMax.position.x < newValue.position.x)
                {
                    current = i;
                    currentMax = newValue;
                }
            }
            selectedCards.RemoveAt(current);
            cardsSorted.Add(currentMax);

        }

        selectedCards = cardsSorted;
    }

   


    /// <summary>
    /// Toggles the card's selection, then reports the new state to the local user controller using
    /// the card's index in the player hand. selectedCards is kept in step with that state.
    /// </summary>
    private void CardClicked()
    {
        Debug.Log("CardClicked " + currentCard.name);

        currentCard.GetComponent<CardInstanceHolder>().CardClicked();
        bool isSelected = currentCard.GetComponent<CardInstanceHolder>().IsSelected();

        if (isSelected)
        {
            int index = playerHandHolder.GetCardIndex(currentCard);
            localPlayer.GetComponent<SinglePlayerUserController>().SendCardSelected(index);

            selectedCards.Add(currentCard);
        }
        else
        {
            int index = playerHandHolder.GetCardIndex(currentCard);
            localPlayer.GetComponent<SinglePlayerUserController>().SendCardDeselected(index);

            selectedCards.Remove(currentCard);
        }




        
    }

    /// <summary>
    /// On refusal the cards go back to the hand with their colliders restored, and only a card
    /// selected by the drag itself is deselected. On success the cards are dropped, every selection
    /// is cleared, and the hand holder is told the hand changed. Both paths set the static
    /// HandHolder.cardsAreInHand.
    /// </summary>
    private void CardDraged(string name)
    {
        Debug.Log("CardDragedTo " + name);
        bool ifDragSuccessful = CheckIfDragSuccessful(name);


        if (ifDragSuccessful == false)
        {
            HandHolder.cardsAreInHand = true;
            ReturnCardsToHand();
            if (unselectLastCard == true)
            {
                unselectLastCard = false;

                lastCard.GetComponent<CardInstanceHolder>().DeselectCard();
                selectedCards.Remove(lastCard);

            }
        }
        else
        {
            unselectLastCard = false;
            DropCards(name);

            for (int i = 0; i < selectedCards.Count; i++)
            {
                selectedCards[i].GetComponent<CardInstanceHolder>().DeselectCard();

            }
            selectedCards.RemoveRange(0, selectedCards.Count);
            playerHandHolder.HandChanged();
            HandHolder.cardsAreInHand = true;
        }
    }

    /// <summary>
    /// Attacker: all selected cards share one value, and once the table has cards, that value must
    /// already be on it; they must be released over the table. Defender: exactly one card, a
    /// non-empty table, and talon approval.
    /// </summary>
    private bool CheckIfDragSuccessful(string name)
    {

        // All four checks run before the combined test, so each one logs even when an earlier one
        // fails. UsedCardsBefore and CardsAreSameValue read selectedCards[0], so the selection
        // must hold at least one card; a drag always adds the grabbed card.
        if (isPlayerAttacking)
        {
            bool valueIsSame = CardsAreSameValue();
            bool cardIsLess = CardsAreLessThenDefender();
            bool usedCardsBefore = UsedCardsBefore();
            bool droppedOnTalon = name == "TalonCollider";

            return valueIsSame && cardIsLess && usedCardsBefore && droppedOnTalon;
        }
        else
        {
            bool defendingMove = CheckDefendingMove(name);
            bool talonNotEmpty = TalonIsNotEmpty();

            bool onlyOneCard = true;
            if (selectedCards.Count > 1)
            {
                onlyOneCard = false;
                Debug.Log("defender ne moze da igra vise karata odjednom");
            }
            
            return defendingMove && onlyOneCard && talonNotEmpty;
        }
        
    }

    private bool TalonIsNotEmpty()
    {
        Hand allTalonCards = talonController.ReturnAllCardsOnTalon();
        if (allTalonCards.GetCardCount() == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// An empty table accepts any value. Otherwise the first selected card's value must match a
    /// card already on the talon. Example: two 9s with a 9 on the table return true; with only a 7
    /// and an 8 there, they return false.
    /// </summary>
    private bool UsedCardsBefore()
    {
        Hand allTalonCards = talonController.ReturnAllCardsOnTalon();

        if (allTalonCards.GetCardCount() == 0)
        {
            Debug.Log("talon je prazan");
            return true;
        }

        bool hasUsed = false;
        int currentValue = selectedCards[0].GetComponent<CardInstanceHolder>().ReturnValue();

        for (int i = 0; i < allTalonCards.GetCardCount(); i++)
        {
            if (allTalonCards.GetCard(i).value == currentValue)
            {
                Debug.Log("vec postoji taj value");
                hasUsed = true;
            }
        }

        Debug.Log("ne postoji taj value");
        return hasUsed;


    }

    private bool CheckDefendingMove(string name)
    {
        bool isSame = talonController.CheckDropingDefendingCard();

        return isSame;
    }

    private bool CardsAreLessThenDefender()
    {
        bool moreThenDefender = true;
        
        return moreThenDefender;
    }

    /// <summary>
    /// Compares every selected card with the first one, so a single card always passes.
    /// </summary>
    private bool CardsAreSameValue()
    {
        int alfa = selectedCards[0].GetComponent<CardInstanceHolder>().ReturnValue();
        for (int i = 1; i < selectedCards.Count; i++)
        {
            int beta = selectedCards[i].GetComponent<CardInstanceHolder>().ReturnValue();
            if (beta != alfa)
            {
                Debug.Log("nisu sve karte iste");
                return false;
            }
        }

        Debug.Log("karte su iste");
        return true;
    }

    /// <summary>
    /// Colliders come back on along this path, and then the hand holder is told the hand changed.
    /// </summary>
    private void ReturnCardsToHand()
    {
        Debug.Log("ReturnCardsToHand");
        EnableColisionOnCards();
        playerHandHolder.HandChanged();
    }

    /// <summary>
    /// For an attack, the cards go as card data to the user controller in sorted selection order
    /// and as transforms to the talon. The buttons then follow the same give-before-pass rule as
    /// EnemyDroptDefendingCard.
    /// </summary>
    private void DropCards(string name)
    {
        if (isPlayerAttacking)
        {
            Debug.Log("spusta karte");
            Hand droppedCards = new Hand();
            for (int i = 0; i < selectedCards.Count; i++)
            {
                Card currentCard = selectedCards[i].GetComponent<CardInstanceHolder>().ReturnCard();
                droppedCards.AddCard(currentCard);
            }
            

            localPlayer.GetComponent<SinglePlayerUserController>().SendAttCards(droppedCards);

            talonController.DropAttackingCards(selectedCards);

            bool isPass = talonController.CheckPass();

            if (enemyClickedOnTake)
            {
                Debug.Log("ukljuci give dugme");
                SetPlayerButtons(3);
            }
            else
            {
                if (isPass)
                {
                    Debug.Log("ukljuci pass dugme");
                    SetPlayerButtons(1);
                }
                else
                {
                    SetPlayerButtons(0);
                }
               
            }
            
        }
        else
        {
            // droping defending card
            talonController.DropDefendingCard(currentCard, name);

            // currentCard has gone to the talon at the target named by the release point. The take
            // button shows only if the talon allows a take and this player has not already taken.
            bool isTake = talonController.CheckTake();

            if (playerClickedOnTake)
            {
                SetPlayerButtons(0);
            }
            else
            {
                if (isTake)
                {
                    Debug.Log("ukljuci take dugme");
                    SetPlayerButtons(2);
                }
                else
                {
                    SetPlayerButtons(0);
                }
                
            }
        }
            

    }

    private void AnimacijaDugmeta(string arg, int on)
    {
        if (on == 0)
        {
            pom = arg;
            if (GameObject.Find(pom) != null)
            {
                if (GameObject.Find(pom).GetComponent<Animator>() != null)
                {
                    GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto", true);
                }
            }

        }
        else
        {
            if (GameObject.Find(pom) != null)
            {
                if (GameObject.Find(pom).GetComponent<Animator>() != null)
                {
                    GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto", false);
                }
            }

        }
    }

    /// <summary>
    /// Casts up to 30 units from the HUD camera through the pointer. When nothing is hit it returns
    /// this controller's own transform instead of null, so callers can read .name without a null
    /// check.
    /// </summary>
    Transform RaycastFunct2DCamera(Vector3 tach)
    {
        RaycastHit hit;
        Ray ray = HudCamera.ScreenPointToRay(tach + Vector3.forward * 4.71f);

        if (Physics.Raycast(ray, out hit, 30f))
        {
            return hit.transform;
        }

        return transform;
    }
}

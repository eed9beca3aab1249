/*
 * Runs the player's side of a card match against a bot. It turns left-mouse input into selecting,
 * dragging or talon-clicking cards from the player's hand, then checks the move against attacking
 * or defending rules and hands accepted cards to the talon controller. Update splits each gesture
 * three ways. A short press and release toggles a card's selection, a hold over 0.2 s drags every
 * selected card, and a quick click on the talon collider plays the selection there. After each
 * play the pass/take/give buttons and the GameplayTimeController turn are updated. Timeouts count
 * penalties and make automatic moves, and the game-end entry points share a gameIsFinished latch.
 */
using System.Collections.Generic;
using UnityEngine;

public class MatchControllFakeGame : MonoBehaviour
{
    /// <summary>
    /// Set to the latest instance in Awake; other classes reach this controller through it.
    /// </summary>
    public static MatchControllFakeGame instance;

    [Header("ClickDragControll")]
    public Camera HudCamera;

    /// <summary>
    /// Transform hit by the raycast on mouse press; on release it is compared with the new hit, so
    /// click actions need press and release on the same object.
    /// </summary>
    private Transform rez2dKamera;

    [HideInInspector]
    public bool isUserHoldingCard;

    /// <summary>
    /// Set once a hold passes the drag threshold; on release it sends the gesture to CardDraged
    /// instead of a click, and it is cleared at every release.
    /// </summary>
    private bool thereWasDraging;

    private bool clickedOnTalon;

    /// <summary>
    /// Real time of the last press, used for the 0.2 s drag threshold and the 0.7 s talon-click
    /// limit; realtimeSinceStartup does not depend on Time.timeScale.
    /// </summary>
    private float timeOfClick;

    private Transform currentCard;

    private Card currentCardInstance;

    /// <summary>
    /// Makes StartDragingCards run once per hold rather than every frame the button stays down.
    /// </summary>
    private bool startedDraging;

    /// <summary>
    /// Set when a drag starts on a card that was not selected; that card is selected only for the
    /// drag and stored in lastCard, and a failed drag deselects it again so the selection returns
    /// to its earlier state.
    /// </summary>
    private bool unselectLastCard;

    private Transform lastCard;

    [Header("CardControll")]

    public HandHolder playerHandHolder;
    public HandHolder enemyHandHolder;

    public DragingHandHolder dragingHandHolder;

    public TalonControllerFakeGame talonController;

    /// <summary>
    /// Current selection in the order cards were clicked, until SortByPosition reorders it right to
    /// left at drag start; created in Start, and index 0 serves as the representative card for
    /// value checks.
    /// </summary>
    private List<Transform> selectedCards;
    private bool multiDragEnabled = true;

    [Header("Buttons")]
    public GameObject buttonPass;

    public GameObject buttonTake;

    public GameObject buttonGive;

    [Header("WinLoseControll")]

    public GameObject winLoseDialog;

    public WinLoseDialog winScript;

    /// <summary>
    /// Latch read by Celebrate, Moan, DrawGame and SomethingIsWrongWithYourConnection: the first of
    /// them sets it and the later ones return at once.
    /// </summary>
    public bool gameIsFinished = false;

    [HideInInspector]
    public bool gameOver = false;

    /// <summary>
    /// Static and shared across instances; when true, every attacking drop and bot move shows the
    /// give button instead of pass.
    /// </summary>
    public static bool enemyClickedOnTake = false;

    /// <summary>
    /// Set by ClickedOnTake; while true, Update ignores input and defending drops show no take
    /// button.
    /// </summary>
    public static bool playerClickedOnTake = false;

    /// <summary>
    /// World point of the last raycast hit, or Vector3.zero on a miss; a defending talon click
    /// drops its card here, using the point from the release raycast.
    /// </summary>
    private Vector3 clickPositionIn3D;

    [Header("GameControll")]
    public static bool isPlayerTurn = true;

    /// <summary>
    /// Chooses the rule set: attacking checks matching values, defender capacity and values already
    /// on the talon, while defending allows one card that must fit a talon card.
    /// </summary>
    public bool isPlayerAttacking = true;

    public GameObject somethingWrongGameObject;

    [Header("AutoPlay")]
    private bool playedAutoMove = false;
    /// <summary>
    /// numberOfPenalties counts every timeout in the match, and numberOfConsecutivePenalties goes
    /// back to 0 on each successful manual play; both feed CheckIsPenaltyGameOver.
    /// </summary>
    private int numberOfPenalties = 0;
    private int numberOfConsecutivePenalties = 0;

    /// <summary>
    /// Clears the finish flags and registers the instance in Awake, so other objects can call it
    /// from their own Start.
    /// </summary>
    private void Awake()
    {
        gameIsFinished = false;
        gameOver = false;
        instance = this;
    }

    // Start is called before the first frame update
    private void Start()
    {
        selectedCards = new List<Transform>();
    }

    // Update is called once per frame
    private void Update()
    {
        // Input is ignored after the game ends, after the player pressed take (this class only
        // ever sets that flag), and while chat options are open.
        if (gameOver)
        {
            return;
        }
        if (playerClickedOnTake)
        {
            return;
        }
        if (PlayerMessagesFakeGame.chatOptionsVisible)
        {
            return;
        }
        // New press: clears playedAutoMove so an earlier auto move no longer swallows a release,
        // then raycasts to find what was pressed.
        if (Input.GetMouseButtonDown(0))
        {
            playedAutoMove = false;
            rez2dKamera = RaycastFunct2DCamera(Input.mousePosition);
            Debug.Log(rez2dKamera);
            // Only a card whose parent is named HandHolderPlayer can be picked up. On a miss the
            // raycast returns this controller's transform, whose name matches neither check, so
            // the press does nothing.
            if (rez2dKamera.name.Contains("CardInstance") && rez2dKamera.parent.name == "HandHolderPlayer")
            {
                Debug.Log("klik dole na kartu");
                isUserHoldingCard = true;
                currentCard = rez2dKamera;
                currentCardInstance = currentCard.GetComponent<CardInstanceHolder>().ReturnCard();
                timeOfClick = Time.realtimeSinceStartup;
            }
            else if (rez2dKamera.name == "TalonCollider")
            {
                Debug.Log("klik dole na talon");
                clickedOnTalon = true;
                timeOfClick = Time.realtimeSinceStartup;
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // A drag starts only after 0.2 s of holding; releasing earlier counts as a click.
            // Example: press at 10.00, still a click at 10.15, drag starts at the first frame
            // after 10.20. While defending, the talon marking is refreshed every held frame.
            if (isUserHoldingCard && Time.realtimeSinceStartup - timeOfClick > 0.2f)
            {
                thereWasDraging = true;
                if (!startedDraging)
                {
                    startedDraging = true;
                    StartDragingCards();
                }
                if (!isPlayerAttacking)
                {
                    CheckDefenceMark();
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // The release raycast also overwrites clickPositionIn3D, which CheckClickOnTalon uses
            // next.
            Transform rez = RaycastFunct2DCamera(Input.mousePosition);
            if (rez2dKamera == rez)
            {
                if (isUserHoldingCard && !thereWasDraging && !playedAutoMove)
                {
                    Debug.Log("klik na kartu");
                    CardClicked();
                }
                else if (playedAutoMove)
                {
                    playedAutoMove = false;
                }
                else if (clickedOnTalon)
                {
                    clickedOnTalon = false;
                    // The talon click must be released within 0.7 s of the press; a longer hold on
                    // the talon does nothing.
                    if (Time.realtimeSinceStartup - timeOfClick < 0.7f)
                    {
                        CheckClickOnTalon();
                    }
                }
            }
            // A drag always ends in CardDraged, wherever the release lands; the hit object's name
            // is the drop target, and a miss gives this controller's own name.
            if (thereWasDraging)
            {
                Debug.Log("drag ended");
                CardDraged(rez.name);
            }
            // Per-gesture state is reset on every release, whatever happened.
            thereWasDraging = false;
            startedDraging = false;
            isUserHoldingCard = false;
        }
    }

    /// <summary>
    /// Marking only runs with exactly one selected card, because a defender may play only one card.
    /// </summary>
    private void CheckDefenceMark()
    {
        if (selectedCards.Count != 1)
        {
            Debug.Log("nema selektovanih bug");
            return;
        }
        talonController.CheckDragingDefCardMark(selectedCards[0]);
    }

    /// <summary>
    /// Plays the selection onto the talon after a talon click. On success it deselects the cards,
    /// turns off their colliders, drops them, empties the list, lays out the hand again and passes
    /// the turn timer. After an attack the enemy's turn starts; after a defence the player's turn
    /// starts only if CheckTake allows taking. This matches the success path of CardDraged.
    /// </summary>
    private void CheckClickOnTalon()
    {
        if (selectedCards.Count == 0)
        {
            Debug.Log("nema selektovanih");
        }
        else
        {
            if (!CheckIfClickOnTalonSuccessful(selectedCards[0].name))
            {
                Debug.Log("click na talon nije dobar");
                PrintSelectedCards();
                if (SoundManager.instance != null)
                {
                    SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DRAG_NOT_SUCCESSFUL, 0);
                }
            }
            else
            {
                Debug.Log("click na talon dobar");
                numberOfConsecutivePenalties = 0;
                for (int i = 0; i < selectedCards.Count; i++)
                {
                    if (selectedCards[i].GetComponent<CardInstanceHolder>().IsSelected())
                    {
                        selectedCards[i].GetComponent<CardInstanceHolder>().DeselectCard();
                    }
                }
                // Turning off the colliders means later raycasts no longer hit these cards once
                // they sit on the talon.
                DisableColisionOnCards();
                DropCardsWhenClicked(this.name);
                selectedCards.RemoveRange(0, selectedCards.Count);
                playerHandHolder.HandChanged();
                HandHolder.cardsAreInHand = true;
                if (isPlayerAttacking)
                {
                    GameplayTimeController.instance.EnemyStartedTurn();
                }
                else if (talonController.CheckTake())
                {
                    GameplayTimeController.instance.PlayerStartedTurn();
                }
                else
                {
                    GameplayTimeController.instance.EnemyStartedTurn();
                }
            }
        }
    }

    /// <summary>
    /// Prepares a drag. An unselected held card is selected just for this drag and remembered as
    /// lastCard. The selection is then sorted and handed to dragingHandHolder, and the colliders
    /// are turned off so the release raycast reaches what lies under the dragged cards rather than
    /// the cards themselves.
    /// </summary>
    private void StartDragingCards()
    {
        if (!selectedCards.Contains(currentCard))
        {
            unselectLastCard = true;
            lastCard = currentCard;
            currentCard.GetComponent<CardInstanceHolder>().CardClicked();
            selectedCards.Add(currentCard);
        }
        SortByPosition();
        dragingHandHolder.SetCurrentHandForDraging(selectedCards);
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
    /// Selection sort by world x, largest first: it keeps removing the rightmost remaining card
    /// (strict &lt; keeps the earlier card on ties) and appending it. Example: x = 1, 3, 2 becomes
    /// 3, 2, 1. The field then points to the new list.
    /// </summary>
    private void SortByPosition()
    {
        List<Transform> sorted = new List<Transform>();
        while (selectedCards.Count > 0)
        {
            int index = 0;
            Transform rightmost = selectedCards[0];
            for (int i = 1; i < selectedCards.Count; i++)
            {
                Transform candidate = selectedCards[i];
                if (rightmost.position.x < candidate.position.x)
                {
                    index = i;
                    rightmost = candidate;
                }
            }
            selectedCards.RemoveAt(index);
            sorted.Add(rightmost);
        }
        selectedCards = sorted;
    }

    /// <summary>
    /// Lets the card toggle its own state, then reads IsSelected back, so list membership and the
    /// sound follow the card's real state rather than an assumed flip.
    /// </summary>
    private void CardClicked()
    {
        Debug.Log("CardClicked " + currentCard.name);
        currentCard.GetComponent<CardInstanceHolder>().CardClicked();
        if (currentCard.GetComponent<CardInstanceHolder>().IsSelected())
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_SELECTED, 0);
            }
            selectedCards.Add(currentCard);
            Debug.Log("adding card " + currentCard.name + " to selected");
            PrintSelectedCards();
        }
        else
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DESELECTED, 0);
            }
            selectedCards.Remove(currentCard);
            Debug.Log("removing card " + currentCard.name + " from selected");
            PrintSelectedCards();
        }
    }

    private void PrintSelectedCards()
    {
        for (int i = 0; i < selectedCards.Count; i++)
        {
            Debug.Log(i + ". " + selectedCards[i].name);
        }
    }

    /// <summary>
    /// Handles the end of a drag, with name being the release hit. On failure the cards return to
    /// the hand, colliders come back on and a temporary selection is undone. On success the cards
    /// are dropped, the selection cleared and the turn timer passed on, the same as in
    /// CheckClickOnTalon.
    /// </summary>
    private void CardDraged(string name)
    {
        Debug.Log("CardDragedTo " + name);
        if (!CheckIfDragSuccessful(name))
        {
            // Uses the same y < -3 threshold as CheckIfDragSuccessful: a drag left that low counts
            // as putting the cards back and sounds like a deselect rather than an error.
            if (dragingHandHolder.transform.position.y < -3f)
            {
                if (SoundManager.instance != null)
                {
                    SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DESELECTED, 0);
                }
            }
            else if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DRAG_NOT_SUCCESSFUL, 0);
            }
            HandHolder.cardsAreInHand = true;
            ReturnCardsToHand();
            if (unselectLastCard)
            {
                unselectLastCard = false;
                lastCard.GetComponent<CardInstanceHolder>().DeselectCard();
                selectedCards.Remove(lastCard);
            }
        }
        else
        {
            // A successful drag keeps the card even if it was selected only for the drag.
            unselectLastCard = false;
            // A single thrown card gets the throw sound after 0.3 s; several cards get the
            // drag-success sound at once.
            if (selectedCards.Count == 1)
            {
                if (SoundManager.instance != null)
                {
                    SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_THROW, 0.3f);
                }
            }
            else if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DRAG_SUCCESSFUL, 0);
            }
            numberOfConsecutivePenalties = 0;
            for (int i = 0; i < selectedCards.Count; i++)
            {
                if (selectedCards[i].GetComponent<CardInstanceHolder>().IsSelected())
                {
                    selectedCards[i].GetComponent<CardInstanceHolder>().DeselectCard();
                }
            }
            DropCards(name);
            selectedCards.RemoveRange(0, selectedCards.Count);
            playerHandHolder.HandChanged();
            HandHolder.cardsAreInHand = true;
            if (isPlayerAttacking)
            {
                GameplayTimeController.instance.EnemyStartedTurn();
            }
            else if (talonController.CheckTake())
            {
                GameplayTimeController.instance.PlayerStartedTurn();
            }
            else
            {
                GameplayTimeController.instance.EnemyStartedTurn();
            }
        }
    }

    /// <summary>
    /// Attacking needs all selected cards to share one value, the defender to hold enough cards for
    /// them plus the undefended ones, and that value already on the talon unless the talon is
    /// empty. Defending needs the first card to fit at the click point, exactly one card, and a
    /// non-empty talon.
    /// </summary>
    private bool CheckIfClickOnTalonSuccessful(string nameOfCard)
    {
        if (isPlayerAttacking)
        {
            bool sameValue = CardsAreSameValue();
            bool defenderCanCover = CardsAreLessThenDefender();
            bool valueAllowed = UsedCardsBefore();
            if (sameValue && defenderCanCover)
            {
                return valueAllowed;
            }
            return false;
        }
        // Called before the fit check so the talon controller knows which card
        // CheckDropingDefendingCardWhenClick, which takes only a position, is testing.
        talonController.StartedDragingDefendCardWhenClick(selectedCards[0]);
        bool defenceFits = CheckDefendingMoveWhenClick(nameOfCard);
        bool talonHasCards = TalonIsNotEmpty();
        bool singleCard = true;
        if (selectedCards.Count > 1)
        {
            singleCard = false;
            Debug.Log("defender ne moze da igra vise karata odjednom");
        }
        if (!talonHasCards)
        {
            Debug.Log("talon pun");
        }
        return defenceFits && singleCard && talonHasCards;
    }

    /// <summary>
    /// Checks a single card without touching the selection. Attacking needs the enemy to hold cards
    /// and the value to be on the talon (any value on an empty talon); defending uses the talon
    /// controller's single-card check plus a non-empty talon.
    /// </summary>
    public bool CheckIfCardPlayable(Transform card)
    {
        if (isPlayerAttacking)
        {
            bool enemyHasCards = enemyHandHolder.transform.childCount != 0;
            bool valueAllowed = UsedCardsBeforeCheck(card);
            return enemyHasCards && valueAllowed;
        }
        bool defenceFits = talonController.CheckSingleDropDefendingCard(card);
        bool talonHasCards = TalonIsNotEmpty();
        return defenceFits && talonHasCards;
    }

    private bool CheckIfDragSuccessful(string nameOfCard)
    {
        // A drag released below y = -3 is always a return to the hand, checked before any rule.
        if (dragingHandHolder.transform.position.y < -3f)
        {
            Debug.Log("hoce da vrati karte u ruku");
            return false;
        }
        if (isPlayerAttacking)
        {
            bool sameValue = CardsAreSameValue();
            bool defenderCanCover = CardsAreLessThenDefender();
            bool valueAllowed = UsedCardsBefore();
            if (sameValue && defenderCanCover)
            {
                return valueAllowed;
            }
            return false;
        }
        bool defenceFits = CheckDefendingMove(nameOfCard);
        bool talonHasCards = TalonIsNotEmpty();
        bool singleCard = true;
        if (selectedCards.Count > 1)
        {
            singleCard = false;
            Debug.Log("defender ne moze da igra vise karata odjednom");
        }
        return defenceFits && singleCard && talonHasCards;
    }

    private bool TalonIsNotEmpty()
    {
        Hand hand = talonController.ReturnAllCardsOnTalon();
        if (hand.GetCardCount() == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// An empty talon allows any value, as for an opening attack. Otherwise the card passes only if
    /// some talon card shares its value. Example: talon 7, 7, 9 with card 9 gives true, with card
    /// 10 gives false.
    /// </summary>
    private bool UsedCardsBeforeCheck(Transform cardInQuestion)
    {
        Hand hand = talonController.ReturnAllCardsOnTalon();
        if (hand.GetCardCount() == 0)
        {
            Debug.Log("talon je prazan");
            return true;
        }
        bool result = false;
        int value = cardInQuestion.GetComponent<CardInstanceHolder>().ReturnValue();
        for (int i = 0; i < hand.GetCardCount(); i++)
        {
            if (hand.GetCard(i).value == value)
            {
                Debug.Log("vec postoji taj value");
                result = true;
            }
        }
        return result;
    }

    /// <summary>
    /// Same rule as UsedCardsBeforeCheck, tested on selectedCards[0] only, which stands for the
    /// whole selection once CardsAreSameValue has passed; needs at least one selected card.
    /// </summary>
    private bool UsedCardsBefore()
    {
        Hand hand = talonController.ReturnAllCardsOnTalon();
        if (hand.GetCardCount() == 0)
        {
            Debug.Log("talon je prazan");
            return true;
        }
        bool result = false;
        int value = selectedCards[0].GetComponent<CardInstanceHolder>().ReturnValue();
        for (int i = 0; i < hand.GetCardCount(); i++)
        {
            if (hand.GetCard(i).value == value)
            {
                Debug.Log("vec postoji taj value");
                result = true;
            }
        }
        Debug.Log("ne postoji taj value");
        return result;
    }

    private bool CheckDefendingMoveWhenClick(string nameOfCard)
    {
        return talonController.CheckDropingDefendingCardWhenClick(clickPositionIn3D);
    }

    private bool CheckDefendingMove(string nameOfCard)
    {
        return talonController.CheckDropingDefendingCard();
    }

    /// <summary>
    /// Rejects the attack when the enemy's hand is smaller than the selected cards plus the
    /// undefended talon cards. Example: enemy 5, undefended 2, selected 3 gives 5 &lt; 5, allowed;
    /// selected 4 gives 5 &lt; 6, rejected.
    /// </summary>
    private bool CardsAreLessThenDefender()
    {
        Hand hand = talonController.NotDefendedCards();
        int cardCount = hand.GetCardCount();
        if (enemyHandHolder.transform.childCount < selectedCards.Count + cardCount)
        {
            Debug.Log("ne moze vise karata da se baci");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Compares every card with the first one; a single card always passes. Needs at least one
    /// selected card.
    /// </summary>
    private bool CardsAreSameValue()
    {
        int value = selectedCards[0].GetComponent<CardInstanceHolder>().ReturnValue();
        for (int i = 1; i < selectedCards.Count; i++)
        {
            int value2 = selectedCards[i].GetComponent<CardInstanceHolder>().ReturnValue();
            if (value2 != value)
            {
                Debug.Log("nisu sve karte iste");
                return false;
            }
        }
        Debug.Log("karte su iste");
        return true;
    }

    /// <summary>
    /// Drop for a talon click: plays the throw or drag sound, then drops the cards. While attacking
    /// the whole selection is dropped, and the give button wins over pass when the enemy has taken.
    /// While defending only the first selected card is dropped at the click point, and the take
    /// button appears unless the player already took.
    /// </summary>
    private void DropCardsWhenClicked(string nameDrop)
    {
        if (selectedCards.Count == 1)
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_THROW, 0.3f);
            }
        }
        else if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DRAG_SUCCESSFUL, 0);
        }
        if (isPlayerAttacking)
        {
            Debug.Log("spusta karte");
            talonController.DropAttackingCards(selectedCards);
            bool canPass = talonController.CheckPass();
            if (enemyClickedOnTake)
            {
                Debug.Log("ukljuci give dugme");
                SetPlayerButtons(3);
            }
            else if (canPass)
            {
                Debug.Log("ukljuci pass dugme");
                SetPlayerButtons(1);
            }
            else
            {
                SetPlayerButtons(0);
            }
        }
        else {
            talonController.DropDefendingCardWhenClicked(selectedCards[0], clickPositionIn3D);
            bool canTake = talonController.CheckTake();
            if (playerClickedOnTake)
            {
                SetPlayerButtons(0);
            }
            else if (canTake)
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

    /// <summary>
    /// Drop for a drag, without sound because CardDraged plays it. When defending it drops
    /// currentCard onto the named target; the attacking branch drops the whole selection, which
    /// DropFirstCard relies on.
    /// </summary>
    private void DropCards(string nameDrop)
    {
        if (isPlayerAttacking)
        {
            Debug.Log("spusta karte");
            talonController.DropAttackingCards(selectedCards);
            bool canPass = talonController.CheckPass();
            if (enemyClickedOnTake)
            {
                Debug.Log("ukljuci give dugme");
                SetPlayerButtons(3);
            }
            else if (canPass)
            {
                Debug.Log("ukljuci pass dugme");
                SetPlayerButtons(1);
            }
            else
            {
                SetPlayerButtons(0);
            }
        }
        else {
            talonController.DropDefendingCard(currentCard, nameDrop);
            bool canTake = talonController.CheckTake();
            if (playerClickedOnTake)
            {
                SetPlayerButtons(0);
            }
            else if (canTake)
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

    /// <summary>
    /// Turns back on the colliders that were turned off at drag start, so the cards can be clicked
    /// again, then lays out the hand.
    /// </summary>
    private void ReturnCardsToHand()
    {
        Debug.Log("ReturnCardsToHand");
        EnableColisionOnCards();
        playerHandHolder.HandChanged();
    }

    public void SetPlayerButtons(int state)
    {
        //0 nema nista
        //1 pass
        //2 take
        //3 give
        if (state == 0)
        {
            buttonPass.SetActive(false);
            buttonTake.SetActive(false);
            buttonGive.SetActive(false);
        }
        else if (state == 1)
        {
            GameplayTimeController.instance.PlayerStartedTurn();
            buttonPass.SetActive(true);
            buttonTake.SetActive(false);
            buttonGive.SetActive(false);
        }
        else if (state == 2)
        {
            GameplayTimeController.instance.PlayerStartedTurn();
            buttonPass.SetActive(false);
            buttonTake.SetActive(true);
            buttonGive.SetActive(false);
        }
        else if (state == 3)
        {
            GameplayTimeController.instance.PlayerStartedTurn();
            buttonPass.SetActive(false);
            buttonTake.SetActive(false);
            buttonGive.SetActive(true);
        }
    }

    /// <summary>
    /// When automatic give is on, it gives at once if no card in the player's hand matches a talon
    /// value; otherwise it shows the give button. Example: talon 6, 6, 8 with hand 9, K gives
    /// automatically; hand 6, K shows the button. An empty talon shows pass instead.
    /// </summary>
    private void CheckAutoGive()
    {
        if (Constants.playGiveAutomaticly)
        {
            Hand hand = talonController.ReturnAllCardsOnTalon();
            if (hand.GetCardCount() == 0)
            {
                buttonPass.SetActive(true);
                Debug.Log("talon je prazan BUG");
            }
            else
            {
                bool canAttackAgain = false;
                for (int j = 0; j < playerHandHolder.transform.childCount; j++)
                {
                    int value = playerHandHolder.transform.GetChild(j).GetComponent<CardInstanceHolder>().ReturnValue();
                    for (int i = 0; i < hand.GetCardCount(); i++)
                    {
                        if (hand.GetCard(i).value == value)
                        {
                            Debug.Log("vec postoji taj value");
                            canAttackAgain = true;
                        }
                    }
                }
                if (!canAttackAgain)
                {
                    Debug.Log("nema sa cim da napadne ponovo. odigraj auto give");
                    ClickedOnGive();
                }
                else
                {
                    buttonGive.SetActive(true);
                }
            }
        }
        else
        {
            buttonGive.SetActive(true);
        }
    }

    /// <summary>
    /// Same scan as CheckAutoGive, but it passes automatically when no hand card matches a talon
    /// value, and otherwise shows the pass button.
    /// </summary>
    private void CheckAutoPassPlay()
    {
        if (Constants.playPassAutomaticly)
        {
            Hand hand = talonController.ReturnAllCardsOnTalon();
            if (hand.GetCardCount() == 0)
            {
                buttonPass.SetActive(true);
                Debug.Log("talon je prazan");
            }
            else
            {
                bool canAttackAgain = false;
                for (int j = 0; j < playerHandHolder.transform.childCount; j++)
                {
                    int value = playerHandHolder.transform.GetChild(j).GetComponent<CardInstanceHolder>().ReturnValue();
                    for (int i = 0; i < hand.GetCardCount(); i++)
                    {
                        if (hand.GetCard(i).value == value)
                        {
                            Debug.Log("vec postoji taj value");
                            canAttackAgain = true;
                        }
                    }
                }
                Debug.Log("ne postoji taj value");
                if (!canAttackAgain)
                {
                    Debug.Log("nema sa cim da napadne ponovo. odigraj auto pass");
                    ClickedOnPass();
                }
                else
                {
                    buttonPass.SetActive(true);
                }
            }
        }
        else
        {
            buttonPass.SetActive(true);
        }
    }

    /// <summary>
    /// Latched entry for a win: the first call runs IWonTheGame and later end calls are ignored.
    /// </summary>
    public void Celebrate()
    {
        if (gameIsFinished)
        {
            return;
        }
        gameIsFinished = true;
        Debug.Log("Celebrate");
        IWonTheGame();
    }

    /// <summary>
    /// Ends the match as a loss shown through somethingWrongGameObject instead of the win/lose
    /// dialog; timeouts reach this through TimeRunOutOnMePause and the penalty limit.
    /// </summary>
    public void SomethingIsWrongWithYourConnection()
    {
        if (gameIsFinished)
        {
            return;
        }
        gameIsFinished = true;
        SetPlayerButtons(0);
        GameplayTimeController.instance.GameFinished();
        gameOver = true;
        WinLoseDialog.iWon = false;
        somethingWrongGameObject.SetActive(true);
    }

    public void Moan()
    {
        if (gameIsFinished)
        {
            return;
        }
        gameIsFinished = true;
        Debug.Log("Moan");
        ILostTheGame();
    }

    public void DrawGame()
    {
        if (gameIsFinished)
        {
            return;
        }
        gameIsFinished = true;
        Debug.Log("Draw??");
        ItIsDraw();
    }

    /// <summary>
    /// A draw sets iWon false and draw true before opening the shared dialog.
    /// </summary>
    private void ItIsDraw()
    {
        GameplayTimeController.instance.GameFinished();
        SetPlayerButtons(0);
        gameOver = true;
        WinLoseDialog.iWon = false;
        WinLoseDialog.draw = true;
        winLoseDialog.SetActive(true);
    }

    /// <summary>
    /// Neither checks nor sets gameIsFinished; Celebrate sets the latch before calling it.
    /// </summary>
    public void IWonTheGame()
    {
        GameplayTimeController.instance.GameFinished();
        SetPlayerButtons(0);
        gameOver = true;
        WinLoseDialog.iWon = true;
        OnFireController.instance.PlayerWon();
        winLoseDialog.SetActive(true);
    }

    public void ILostTheGame()
    {
        SetPlayerButtons(0);
        GameplayTimeController.instance.GameFinished();
        gameOver = true;
        WinLoseDialog.iWon = false;
        winLoseDialog.SetActive(true);
    }

    /// <summary>
    /// After the bot moves, the player's buttons are recomputed with the same priorities used after
    /// the player's own drops.
    /// </summary>
    public void BotPlayedHisMove()
    {
        if (isPlayerAttacking)
        {
            bool canPass = talonController.CheckPass();
            if (enemyClickedOnTake)
            {
                Debug.Log("ukljuci give dugme");
                SetPlayerButtons(3);
            }
            else if (canPass)
            {
                Debug.Log("ukljuci pass dugme");
                SetPlayerButtons(1);
            }
            else
            {
                SetPlayerButtons(0);
            }
        }
        else
        {
            bool canTake = talonController.CheckTake();
            if (playerClickedOnTake)
            {
                SetPlayerButtons(0);
            }
            else if (canTake)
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

    /// <summary>
    /// Sets the take flag both here, which blocks input in Update, and on the bot, hands the turn
    /// to the enemy, and asks the bot to decide at once.
    /// </summary>
    public void ClickedOnTake()
    {
        playerClickedOnTake = true;
        BotMoveDecisionMakerFakeGame.instance.playerClickedTake = true;
        GameplayTimeController.instance.EnemyStartedTurn();
        SetPlayerButtons(0);
        BotMoveDecisionMakerFakeGame.instance.MakeDecision();
    }

    /// <summary>
    /// Ends the attack: the enemy's turn starts and the talon controller dismisses the cards on the
    /// talon.
    /// </summary>
    public void ClickedOnPass()
    {
        GameplayTimeController.instance.EnemyStartedTurn();
        SetPlayerButtons(0);
        talonController.DismissCardsOnTalon();
    }

    /// <summary>
    /// The player's turn timer starts while the talon controller moves the cards to the defender.
    /// </summary>
    public void ClickedOnGive()
    {
        GameplayTimeController.instance.PlayerStartedTurn();
        SetPlayerButtons(0);
        talonController.TransferCardsToDefender();
    }

    public void TimeRunOutOnMePause()
    {
        SomethingIsWrongWithYourConnection();
    }

    /// <summary>
    /// On timeout it first undoes any gesture in progress, then counts a penalty; reaching the
    /// limit ends the match. Otherwise it moves for the player: an attacker gives if the enemy
    /// took, passes if the talon has cards, or plays the first hand card on an empty talon, and a
    /// defender takes.
    /// </summary>
    public void TimeRanOut()
    {
        ReturnForAutoMove();
        if (CheckIsPenaltyGameOver())
        {
            Debug.Log("izgubio si jer si debil");
            SomethingIsWrongWithYourConnection();
            return;
        }
        if (isPlayerAttacking)
        {
            if (enemyClickedOnTake)
            {
                ClickedOnGive();
            }
            else
            {
                if (TalonIsNotEmpty())
                {
                    ClickedOnPass();
                }
                else
                {
                    DropFirstCard();
                }
            }
        }
        else
        {
            ClickedOnTake();
        }
    }

    /// <summary>
    /// Example: three timeouts with no successful play between them make the consecutive count 3
    /// and end the match. Timeouts with plays between them reset that count, and the fifth timeout
    /// overall ends it through numberOfPenalties &gt; 4.
    /// </summary>
    private bool CheckIsPenaltyGameOver()
    {
        numberOfPenalties++;
        numberOfConsecutivePenalties++;
        Debug.Log("numberOfPenalties: " + numberOfPenalties);
        Debug.Log("numberOfConsecutivePenalties: " + numberOfConsecutivePenalties);
        if (numberOfConsecutivePenalties == 3 || numberOfPenalties > 4)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resets a drag or selection the player left unfinished when time ran out, so the automatic
    /// move starts from an empty selection and cleared gesture flags.
    /// </summary>
    private void ReturnForAutoMove()
    {
        dragingHandHolder.StopDraging();
        HandHolder.cardsAreInHand = true;
        // Runs before the list is emptied, because EnableColisionOnCards loops over selectedCards.
        ReturnCardsToHand();
        if (unselectLastCard)
        {
            unselectLastCard = false;
        }
        for (int i = 0; i < selectedCards.Count; i++)
        {
            if (selectedCards[i].GetComponent<CardInstanceHolder>().IsSelected())
            {
                selectedCards[i].GetComponent<CardInstanceHolder>().DeselectCard();
            }
        }
        selectedCards.RemoveRange(0, selectedCards.Count);
        thereWasDraging = false;
        startedDraging = false;
        isUserHoldingCard = false;
    }

    /// <summary>
    /// Plays the card at child index 0 of the player's hand through DropCards' attacking branch;
    /// the hand must not be empty. playedAutoMove makes Update swallow the next click release.
    /// </summary>
    private void DropFirstCard()
    {
        playedAutoMove = true;
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_THROW, 0.3f);
        }
        selectedCards.RemoveRange(0, selectedCards.Count);
        Transform child = playerHandHolder.transform.GetChild(0);
        selectedCards.Add(child);
        DropCards(this.name);
        for (int i = 0; i < selectedCards.Count; i++)
        {
            if (selectedCards[i].GetComponent<CardInstanceHolder>().IsSelected())
            {
                selectedCards[i].GetComponent<CardInstanceHolder>().DeselectCard();
            }
        }
        selectedCards.RemoveRange(0, selectedCards.Count);
        playerHandHolder.HandChanged();
        HandHolder.cardsAreInHand = true;
        if (isPlayerAttacking)
        {
            GameplayTimeController.instance.EnemyStartedTurn();
        }
        else if (talonController.CheckTake())
        {
            GameplayTimeController.instance.PlayerStartedTurn();
        }
        else
        {
            GameplayTimeController.instance.EnemyStartedTurn();
        }
    }

    /// <summary>
    /// Casts a ray from HudCamera through the screen point, up to 30 units, and records the hit
    /// point. On a miss it returns this controller's own transform and a zero point, which callers
    /// never mistake for a card or the talon.
    /// </summary>
    private Transform RaycastFunct2DCamera(Vector3 tach)
    {
        RaycastHit hitInfo;
        Ray ray = HudCamera.ScreenPointToRay(tach + new Vector3(0f, 0f, 4.71f));
        if (Physics.Raycast(ray, out hitInfo, 30f))
        {
            clickPositionIn3D = hitInfo.point;
            return hitInfo.transform;
        }
        clickPositionIn3D = Vector3.zero;
        return this.transform;
    }
}

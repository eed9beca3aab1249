/*
 * Runs the card side of a scripted tutorial game. It builds a tutorial deck, deals six cards to
 * each hand, moves scripted opponent cards onto the talon, and lets the player pick up and play
 * only one named card at a time. TutorialFlowControll drives the script by calling the Emma*,
 * PlayerToPlay* and deal methods, and several of these arm waitForCardDrag and targetCardName.
 * Update turns mouse presses into a tap-select or a drag. When the armed card is played,
 * CardDraged moves it into a talon slot and calls back into TutorialFlowControll, which advances
 * to the next step. Talon slots are children of talonTransform and are switched on before cards
 * are reparented into them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TutorialCardManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so other scripts can reach this component from their Start or later calls; a
    /// second instance in the scene would overwrite it.
    /// </summary>
    public static TutorialCardManager instance; //pokusaj singletona
    [Header("Deck")]
    private Deck mainDeck;
    private Hand handPlayerOne, handPlayerTwo;

    private int activePlayer; //player that is on move
    /// <summary>
    /// Fixed at 3 in InitializeGameplay and copied into the static CardControllerScript.adutSuit.
    /// </summary>
    private int adutSuit;

    [Header("Hands")]
    public HandHolder playerHandHolder;
    public HandHolder enemyHandHolder;
    public Transform talonTransform;

    [Header("Card Draging")]
    public DragingHandHolder dragingHandHolder;
    private bool startedDraging = false;
    /// <summary>
    /// Gates all input in Update. It becomes true in any method that arms a targetCardName, and
    /// only DealTwoNewCards and PassClicked set it back to false.
    /// </summary>
    private bool waitForCardDrag;
    public Camera HudCamera;
    /// <summary>
    /// Transform hit on mouse press; Update compares it with the release hit and passes it to
    /// CardDraged when a drag ends.
    /// </summary>
    private Transform rez2dKamera;
    public bool isUserHoldingCard = false;
    /// <summary>
    /// Marks a hold longer than 0.2 s. startedDraging ensures StartDragingCards runs once per hold;
    /// both are cleared on release.
    /// </summary>
    private bool thereWasDraging = false;
    private bool clickedOnTalon = false;
    private Transform currentCard;
    /// <summary>
    /// Time of the last press on the target card or the talon, in realtimeSinceStartup seconds.
    /// </summary>
    private float timeOfClick;

    public GameObject passButton;
    public GameObject takeButton;
    public GameObject giveButton;

    public GameObject intro1Text;
    public GameObject intro2Text;
    public GameObject intro3Text;

    /// <summary>
    /// True after a tap left the target card selected, which lets a quick tap on the talon play it;
    /// CardDraged clears it.
    /// </summary>
    private bool cardIsSelected;
    /// <summary>
    /// Compared with the raycast hit's GameObject name, so it must match the card object name
    /// exactly, CardInstance prefix included.
    /// </summary>
    private string targetCardName = string.Empty;
    /// <summary>
    /// Hit point of the last raycast, or Vector3.zero on a miss.
    /// </summary>
    private Vector3 clickPositionIn3D;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The coroutine is looked up by its string name.
        StartCoroutine("TutorialStart");
    }

    /// <summary>
    /// Deals at once, then steps through the three intro texts for 4 s, 3 s and 3 s.
    /// InitialCardsDealt therefore reaches TutorialFlowControll about 10.5 s after start, and the
    /// trump step begins then.
    /// </summary>
    IEnumerator TutorialStart()
    {
        InitializeGameplay();
        yield return new WaitForSeconds(4f);
        intro1Text.SetActive(false);
        intro2Text.SetActive(true);
        yield return new WaitForSeconds(3f);
        intro2Text.SetActive(false);
        intro3Text.SetActive(true);
        yield return new WaitForSeconds(3f);
        intro3Text.SetActive(false);
        Invoke("InitialCardsDealt", .5f);
    }

    public void InitializeGameplay()
    {
        // Has to run before dealing: it moves the flow step from Initialize to
        // DealingCardsFirstTime, the state that InitialCardsDealt later requires.
        TutorialFlowControll.instance.InitialDealingStarted();
        handPlayerOne = new Hand(); //prazna ruka
        handPlayerTwo = new Hand(); //prazna ruka

        mainDeck = new Deck("tutorial"); //napravi novi deck

        adutSuit = 3;
        CardControllerScript.adutSuit = adutSuit;
        
        // The deck display gets the deck and its full count before any card is dealt, then a new
        // count after each single deal, so the shown number drops one at a time.
        Initial3DCardHolder.instance.SetStardDeck(mainDeck);
        CardsLeftChanged(mainDeck.CardsLeft());

        //za svaki hand, uzmi po jednu iz decka (dok se ne popuni celi band)
        for (int i = 0; i < 6; i++)
        {
            // The player's six cards are taken first, then the opponent's six, in the order
            // DealCard returns them.
            handPlayerOne.AddCard(mainDeck.DealCard());
            CardsLeftChanged(mainDeck.CardsLeft());
        }
        for (int i = 0; i < 6; i++)
        {
            handPlayerTwo.AddCard(mainDeck.DealCard());
            CardsLeftChanged(mainDeck.CardsLeft());
        }

        // The hand holders receive the hands only after both hands are full.
        playerHandHolder.SetCurrentHand(handPlayerOne);
        enemyHandHolder.SetCurrentHand(handPlayerTwo);
    }

    private void CardsLeftChanged(int leftCards)
    {
        Initial3DCardHolder.instance.SetLeftCards(leftCards);
    }

    void InitialCardsDealt()
    {
        TutorialFlowControll.instance.InitialCardsDealt();
    }

    /// <summary>
    /// Activates talon slot 0 and reparents the opponent's child at index 4 into it. These indices
    /// refer to the current child order under enemyHandHolder, which shifts as cards leave or
    /// arrive, so every scripted index depends on all earlier moves. Then the Jack of Diamonds is
    /// armed.
    /// </summary>
    public void EmmaDropFirstCard()
    {
        talonTransform.GetChild(0).gameObject.SetActive(true);
        enemyHandHolder.transform.GetChild(4).parent = talonTransform.GetChild(0);
        TutorialTalonController.instance.RefreshTalonOrder();
        waitForCardDrag = true;
        targetCardName = "CardInstanceJack of Diamonds";
    }

    /// <summary>
    /// Passing 5 as count gives 6 - 5 = 1 card to each hand, two in total. Input is disarmed first,
    /// so no card can be picked up during the deal.
    /// </summary>
    public void DealTwoNewCards()
    {
        waitForCardDrag = false;
        PlayerRequestedNewCards(5, "aa");
        BotRequestedNewCards(5, "bb");
    }

    public void WaitDropSecondCardCard()
    {
        waitForCardDrag = true;
        targetCardName = "CardInstanceKing of Hearts";
    }

    /// <summary>
    /// Moves opponent child 5 into slot 0, then shows the pass button 3 s later.
    /// </summary>
    public void EmmaDropSecondCard()
    {
        talonTransform.GetChild(0).gameObject.SetActive(true);
        enemyHandHolder.transform.GetChild(5).parent = talonTransform.GetChild(0);
        TutorialTalonController.instance.RefreshTalonOrder();
        Invoke("EnablePass", 3f);
    }

    void EnablePass()
    {
        passButton.SetActive(true);
    }

    /// <summary>
    /// Disarms input, clears the talon and tops up only the opponent's hand, by 6 - 5 = 1 card.
    /// </summary>
    public void PassClicked()
    {
        waitForCardDrag = false;
        passButton.SetActive(false);
        TutorialTalonController.instance.DismissCardsOnTalon();
        BotRequestedNewCards(5, "aa");
    }

    /// <summary>
    /// Moves opponent child 2 into slot 0 without changing the armed input; the take button appears
    /// 2 s later.
    /// </summary>
    public void EmmaDropThirdCard()
    {
        talonTransform.GetChild(0).gameObject.SetActive(true);
        enemyHandHolder.transform.GetChild(2).parent = talonTransform.GetChild(0);
        TutorialTalonController.instance.RefreshTalonOrder();
        Invoke("EnableTake", 2f);
    }

    private void EnableTake()
    {
        takeButton.SetActive(true);
    }

    /// <summary>
    /// Moves opponent child 0 into slot 0 and makes the 10 of Spades the only playable card.
    /// </summary>
    public void EmmaAttacksWith7Pik()
    {
        talonTransform.GetChild(0).gameObject.SetActive(true);
        enemyHandHolder.transform.GetChild(0).parent = talonTransform.GetChild(0);
        TutorialTalonController.instance.RefreshTalonOrder();
        waitForCardDrag = true;
        targetCardName = "CardInstance10 of Spades";
    }

    /// <summary>
    /// Like the other PlayerToPlay* methods, this only re-arms input with a new target;
    /// TutorialFlowControll clears the talon in the same call.
    /// </summary>
    public void PlayerToPlay12Pik()
    {
        waitForCardDrag = true;
        targetCardName = "CardInstanceJack of Spades";
    }

    public void PlayerToPlay13Pik()
    {
        waitForCardDrag = true;
        targetCardName = "CardInstanceQueen of Spades";
    }

    public void PlayerToPlay10Hearth()
    {
        waitForCardDrag = true;
        targetCardName = "CardInstance10 of Hearts";
    }

    public void PlayerToPlay7Hearth()
    {
        waitForCardDrag = true;
        targetCardName = "CardInstance7 of Hearts";
    }

    /// <summary>
    /// Each opponent defence goes into the slot of the card it answers: slot 0 here, slot 1 for the
    /// Ace of Hearts below.
    /// </summary>
    public void EmmaDefendsWith7Trump()
    {
        talonTransform.GetChild(0).gameObject.SetActive(true);
        enemyHandHolder.transform.GetChild(5).parent = talonTransform.GetChild(0);
        TutorialTalonController.instance.RefreshTalonOrder();
    }

    public void EmmaDefendsWithAceHearth()
    {
        talonTransform.GetChild(1).gameObject.SetActive(true);
        enemyHandHolder.transform.GetChild(3).parent = talonTransform.GetChild(1);
        TutorialTalonController.instance.RefreshTalonOrder();
    }

    public void EmmaAttackedWith8Diamond()
    {
        talonTransform.GetChild(0).gameObject.SetActive(true);
        enemyHandHolder.transform.GetChild(3).parent = talonTransform.GetChild(0);
        TutorialTalonController.instance.RefreshTalonOrder();
    }

    public void PlayerToFinishTheGame()
    {
        Debug.Log("PlayerToFinishTheGame");
        waitForCardDrag = true;
        targetCardName = "CardInstanceAce of Diamonds";
    }

    /// <summary>
    /// Only hides the take button.
    /// </summary>
    public void TakeClicked()
    {
        takeButton.SetActive(false);
    }

    /// <summary>
    /// Tops the player's hand up to six, with count acting as the number of cards already held: 5
    /// yields 1 card, and 6 or more yields none. Each draw first checks that used cards have not
    /// reached the deck size. Once the deck runs out, the remaining draws only log, so the hand can
    /// end with fewer than six. Dealt cards are collected in a new Hand and handed over in one
    /// AdCardsToCurrentHand call.
    /// </summary>
    public void PlayerRequestedNewCards(int count, string name)
    {
        int pCount = 6 - count;
        Hand requestedCards = new Hand();
        for (int i = 0; i < pCount; i++)
        {
            if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
            { //ako nisu odigrane sve karte
                requestedCards.AddCard(mainDeck.DealCard());
            }
            else
            {
                Debug.Log("no more cards");
            }
        }
        playerHandHolder.AdCardsToCurrentHand(requestedCards);

        CardsLeftChanged(mainDeck.CardsLeft());
    }

    /// <summary>
    /// Same top-up as PlayerRequestedNewCards, applied to the opponent's hand holder.
    /// </summary>
    public void BotRequestedNewCards(int count, string name)
    {
        int pCount = 6 - count;
        Hand requestedCards = new Hand();
        for (int i = 0; i < pCount; i++)
        {
            if (mainDeck.ReturnNumberOfUsedCards() != mainDeck.ReturnDeckSize())
            { //ako nisu odigrane sve karte
                requestedCards.AddCard(mainDeck.DealCard());
            }
            else
            {
                Debug.Log("no more cards");
            }
        }
        enemyHandHolder.AdCardsToCurrentHand(requestedCards);

        CardsLeftChanged(mainDeck.CardsLeft());
    }

    void Update()
    {
        // Ignores all mouse input until a step has armed a target card.
        if (!waitForCardDrag) return;
        if (Input.GetMouseButtonDown(0))
        {
            // Never null, because a raycast miss returns this component's transform.
            rez2dKamera = RaycastFunct2DCamera(Input.mousePosition);
            Debug.Log(rez2dKamera);
            // A press only picks up a card if it is the armed target and sits directly under
            // HandHolderPlayer, so cards in any other holder cannot be grabbed.
            if (rez2dKamera.name == targetCardName && rez2dKamera.parent.name.Equals("HandHolderPlayer"))
            {
                Debug.Log("klik dole na kartu");
                isUserHoldingCard = true; //uzimanje karte
                currentCard = rez2dKamera;
                timeOfClick = Time.realtimeSinceStartup;
            }
            else if(rez2dKamera.name == "TalonCollider")
            {
                Debug.Log("klik dole na talon");
                clickedOnTalon = true;
                timeOfClick = Time.realtimeSinceStartup;
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // GetMouseButton is also true on the press frame, but the else-if skips it there. From
            // the next frame on, a hold longer than 0.2 s counts as a drag.
            if (isUserHoldingCard && Time.realtimeSinceStartup - timeOfClick > 0.2f)
            { //user drzi dole i pomera kartu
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
            Transform rez3DKamera;
            rez3DKamera = RaycastFunct2DCamera(Input.mousePosition);
            // A tap needs the release to hit the same transform as the press. A quick press and
            // release on the target card toggles its selection. A talon tap released within 0.7 s,
            // with a card selected, plays the target found by name in the player's hand. Example:
            // after selecting, press the talon at 10.0 s and release at 10.5 s to play; releasing
            // at 10.8 s does nothing.
            if (rez2dKamera == rez3DKamera)
            {
                if (isUserHoldingCard && !thereWasDraging)
                {
                    Debug.Log("klik na kartu");
                    CardClicked();
                }
                else if (clickedOnTalon)
                {
                    clickedOnTalon = false;
                    if (cardIsSelected && Time.realtimeSinceStartup - timeOfClick < 0.7f)
                    {
                        CardDraged(playerHandHolder.transform.Find(targetCardName));
                        currentCard.GetComponent<CardInstanceHolder>().DeselectCard();
                    }
                }

            }
            // A finished drag plays the card pressed at the start, wherever the pointer is
            // released, because CardDraged receives rez2dKamera rather than the release hit.
            if (thereWasDraging)
            {
                Debug.Log("drag ended");
                CardDraged(rez2dKamera);
                currentCard.GetComponent<CardInstanceHolder>().DeselectCard();
            }
            // Cleared after every release so the next gesture starts fresh; clickedOnTalon is
            // reset only inside the tap branch.
            thereWasDraging = false;
            startedDraging = false;
            isUserHoldingCard = false;
        }
    }



    /// <summary>
    /// Toggles selection through CardInstanceHolder and copies the result into cardIsSelected,
    /// playing the matching sound only when a SoundManager exists.
    /// </summary>
    void CardClicked()
    {
        Debug.Log("CardClicked " + currentCard.name);
        currentCard.GetComponent<CardInstanceHolder>().CardClicked();
        bool isSelected = currentCard.GetComponent<CardInstanceHolder>().IsSelected();
        if (isSelected)
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_SELECTED, .0f);
            }
            cardIsSelected = true;
        }
        else
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DESELECTED, .0f);
            }
            cardIsSelected = false;
        }
    }

    /// <summary>
    /// Hands a one-card list to the dragging holder and turns off the card's BoxCollider;
    /// Physics.Raycast does not hit a disabled collider.
    /// </summary>
    void StartDragingCards()
    { //saljemo struckturu umesto niza jer nema indexa
        List<Transform> selectedCards = new List<Transform>();
        selectedCards.Add(currentCard);
        dragingHandHolder.SetCurrentHandForDraging(selectedCards);
        currentCard.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Casts from HudCamera through the screen point, offset in z by 4.71, for up to 100 units. On
    /// a miss it returns this component's own transform instead of null, so no card name matches.
    /// </summary>
    Transform RaycastFunct2DCamera(Vector3 tach)
    {
        RaycastHit hit;
        var ray = HudCamera.ScreenPointToRay(tach + new Vector3(0f, 0f, 4.71f)); //proveri za item

        if (Physics.Raycast(ray, out hit, 100))
        {
            clickPositionIn3D = hit.point;
            return hit.transform;
        }
        clickPositionIn3D = Vector3.zero;
        return this.transform;
    }

    /// <summary>
    /// Matches the played card by name and reparents it into talon slot 0. The 7 of Hearts goes to
    /// slot 1, because slot 0 then holds the 10 of Hearts and its defence. The method then
    /// refreshes the talon order and reports the matching step to TutorialFlowControll. The Jack of
    /// Diamonds branch does no activation or refresh, since slot 0 is already active from
    /// EmmaDropFirstCard.
    /// </summary>
    void CardDraged(Transform card)
    {
        cardIsSelected = false;
        Debug.Log("CardDraged: " + card.name);
        if(card.name == "CardInstanceJack of Diamonds")
        {
            card.parent = talonTransform.GetChild(0);
            TutorialFlowControll.instance.PlayerDroptedFirstCard();
        }
        else if (card.name == "CardInstanceKing of Hearts")
        {
            talonTransform.GetChild(0).gameObject.SetActive(true);
            card.parent = talonTransform.GetChild(0);
            TutorialTalonController.instance.RefreshTalonOrder();
            TutorialFlowControll.instance.PlayedDroptedSecondCard();
        }
        else if (card.name == "CardInstance10 of Spades")
        {
            talonTransform.GetChild(0).gameObject.SetActive(true);
            card.parent = talonTransform.GetChild(0);
            TutorialTalonController.instance.RefreshTalonOrder();
            TutorialFlowControll.instance.PlayerDefendsWith10Pik();
            
        }
        else if (card.name == "CardInstanceJack of Spades")
        {
            talonTransform.GetChild(0).gameObject.SetActive(true);
            card.parent = talonTransform.GetChild(0);
            TutorialTalonController.instance.RefreshTalonOrder();
            TutorialFlowControll.instance.PlayerAttackedWith12Pik();

        }
        else if (card.name == "CardInstanceQueen of Spades")
        {
            talonTransform.GetChild(0).gameObject.SetActive(true);
            card.parent = talonTransform.GetChild(0);
            TutorialTalonController.instance.RefreshTalonOrder();
            TutorialFlowControll.instance.PlayerAttackedWith13Pik();

        }
        else if (card.name == "CardInstance10 of Hearts")
        {
            talonTransform.GetChild(0).gameObject.SetActive(true);
            card.parent = talonTransform.GetChild(0);
            TutorialTalonController.instance.RefreshTalonOrder();
            TutorialFlowControll.instance.PlayerAttackedWith10Hearth();

        }
        else if (card.name == "CardInstance7 of Hearts")
        {
            talonTransform.GetChild(1).gameObject.SetActive(true);
            card.parent = talonTransform.GetChild(1);
            TutorialTalonController.instance.RefreshTalonOrder();
            TutorialFlowControll.instance.PlayerAttackedWith7Hearth();

        }
        else if (card.name == "CardInstanceAce of Diamonds")
        {
            talonTransform.GetChild(0).gameObject.SetActive(true);
            card.parent = talonTransform.GetChild(0);
            TutorialTalonController.instance.RefreshTalonOrder();
            TutorialFlowControll.instance.PlayerDefendedWithAceDiamondGameOver();
        }
        // Re-lays out the player's hand; this runs even when the name matched no branch.
        playerHandHolder.HandChanged();
    }
}

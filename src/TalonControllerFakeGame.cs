/*
 * Runs the table area of a card round, where each active child of this transform is a slot holding
 * an attacking card at index 0 and, once beaten, a defending card at index 1. Drop methods
 * reparent card transforms into slots, then RefreshTalonOrder rebuilds a centred grid of target
 * positions and a scale that Update eases toward each frame. Query methods compare suit and value,
 * with CardControllerScript.adutSuit as trump, to decide which attacks a card can beat. Clearing
 * methods send cards to the dismissed pile or a hand, refill hands through DurakFakeGameManager,
 * and update the attacker flags in MatchControllFakeGame and the bot. Most methods treat the first
 * ReturnNumberOfGroups() children as the active slots, so slots must be filled in child order.
 */
using System.Collections.Generic;
using UnityEngine;

public class TalonControllerFakeGame : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other scripts reach whichever instance woke last.
    /// </summary>
    public static TalonControllerFakeGame instance;

    public Transform cardPoolHolder;
    public Transform dismissedCardsHolder;

    public Transform playerHandHolder;
    public Transform enemyHandHolder;

    /// <summary>
    /// Local target position per active slot, indexed like the slot children; rebuilt by
    /// RefreshTalonOrder and read by Update.
    /// </summary>
    private Vector3[] talonPositions;
    /// <summary>
    /// Vertical gap between grid rows, in local units, used by CalculatePositionsHeight.
    /// </summary>
    public float distanceHeight = 1.5f;
    /// <summary>
    /// Horizontal gap between grid columns, used by CalculatePositionsWidth.
    /// </summary>
    public float distance = 1f;
    private float goToScale = 1;

    /// <summary>
    /// Target for this transform's localScale, set by SetScale and approached gradually in Update.
    /// </summary>
    private Vector3 currScale = new Vector3(1, 1, 1);

    /// <summary>
    /// The card currently being placed as a defender; one of the StartedDragingDefendCard methods
    /// must set it before CheckIfDropIsAvailable can read defCard.
    /// </summary>
    private Transform defCardTrans;
    private Card defCard;
    /// <summary>
    /// True only while a drag begun by StartedDragingDefendCard lasts; a mouse-button release in
    /// Update clears it.
    /// </summary>
    private bool holdingDefendingCard;
    /// <summary>
    /// Tracks whether highlighting is on, so labels are hidden only once when the dragged hand
    /// drops below the table.
    /// </summary>
    private bool marksActive;
    public DragingHandHolder dragingHandHolder;

    private void Awake()
    {
        instance = this;  
    }

    private void OnEnable()
    {
        // Builds talonPositions before Update indexes it.
        RefreshTalonOrder();
    }
    
    public void DismissCardsOnTalon()
    {
        // Shared across both passes, so each dismissed card's sound starts 0.3 s after the
        // previous one; two beaten slots give delays 0, 0.3 (defenders) then 0.6, 0.9 (attackers).
        int counter = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                // First pass stops at j = 1, so only cards above index 0, the defenders, go to the
                // pile; counting j downward means that if AddCard takes a card out of the slot,
                // the indices still to visit do not shift.
                for (int j = transform.GetChild(i).childCount - 1; j >= 1; j--)
                {
                    if (SoundManager.instance != null)
                    {
                        SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DISMISSED, counter * 0.3f);
                    }
                    counter++;
           
                    Transform card = transform.GetChild(i).GetChild(j);
                    dismissedCardsHolder.GetComponent<DismissedCardsInitialRotate>().AddCard(card);
                }
            }
        }
        
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                // Second pass takes whatever is left, the attackers, then deactivates the emptied
                // slot.
                for (int j = transform.GetChild(i).childCount - 1; j >= 0; j--)
                {
                    if (SoundManager.instance != null)
                    {
                        SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DISMISSED, counter * 0.3f);
                    }
                    counter++;
             
                    Transform card = transform.GetChild(i).GetChild(j);
                    dismissedCardsHolder.GetComponent<DismissedCardsInitialRotate>().AddCard(card);
                }
                
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // 0 when the player attacked, 1 otherwise; computed before the flags flip, so the refill
        // sees the attacker of the round that just ended.
        int whosTurn;
        if (MatchControllFakeGame.instance.isPlayerAttacking)
        {
            whosTurn = 0;
        }
        else
        {
            whosTurn = 1;
        }
        
        DurakFakeGameManager.instance.RefillHandsWithCards(playerHandHolder.childCount, enemyHandHolder.childCount, whosTurn);
        
        // After a dismissed round, the roles swap on both sides and the bot is asked to act in its
        // new role.
        MatchControllFakeGame.instance.isPlayerAttacking = !MatchControllFakeGame.instance.isPlayerAttacking;
        BotMoveDecisionMakerFakeGame.instance.botIsAttacking = !BotMoveDecisionMakerFakeGame.instance.botIsAttacking;
        
        BotMoveDecisionMakerFakeGame.instance.MakeDecision();
    }
    
     /// <summary>
     /// Same steps as DismissCardsOnTalon, except the bot is not asked for a decision afterwards.
     /// </summary>
     public void DismissCardsOnTalonBot()
    {
        int counter = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                for (int j = transform.GetChild(i).childCount - 1; j >= 1; j--)
                {
                    if (SoundManager.instance != null)
                    {
                        SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DISMISSED, counter * 0.3f);
                    }
                    counter++;
                    
                    Transform card = transform.GetChild(i).GetChild(j);
                    dismissedCardsHolder.GetComponent<DismissedCardsInitialRotate>().AddCard(card);
                }
            }
        }
        
        for (int i = 0; i < transform.childCount; i++)
        {
            
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                for (int j = transform.GetChild(i).childCount - 1; j >= 0; j--)
                {
                    if (SoundManager.instance != null)
                    {
                        SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DISMISSED, counter * 0.3f);
                    }
                    counter++;
                
                    Transform card = transform.GetChild(i).GetChild(j);
                    dismissedCardsHolder.GetComponent<DismissedCardsInitialRotate>().AddCard(card);
                }
                
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        
        int whosTurn;
        if (MatchControllFakeGame.instance.isPlayerAttacking)
        {
            whosTurn = 0;
        }
        else
        {
            whosTurn = 1;
        }

        DurakFakeGameManager.instance.RefillHandsWithCards(playerHandHolder.childCount, enemyHandHolder.childCount, whosTurn);
        
        MatchControllFakeGame.instance.isPlayerAttacking = !MatchControllFakeGame.instance.isPlayerAttacking;
        BotMoveDecisionMakerFakeGame.instance.botIsAttacking = !BotMoveDecisionMakerFakeGame.instance.botIsAttacking;
    }

    public void TransferCardsToDefender()
    {
        // Checked before any card moves, so the count is the number of slots the taker is about to
        // pick up.
        if (MatchControllFakeGame.enemyClickedOnTake && ReturnNumberOfGroups() > 2)
        {
            Debug.Log("BotTookALotOfCards");
            BotMessagesFakeGame.instance.BotTookALotOfCards();
        }
        
        for (int i = 0; i < transform.childCount; i++)
        {
            
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                // Every card of every active slot goes to the taking side's hand; a zero delay
                // makes all deal sounds start together.
                for (int j = transform.GetChild(i).childCount-1; j >= 0; j--)
                {
                    if (SoundManager.instance != null)
                    {
                        SoundManager.instance.PlaySoundWithDelay(SoundType.CARDS_DEAL_CARD, 0 * 0.3f);
                    }
                    
                    Transform card = transform.GetChild(i).GetChild(j);
                    // Cards given to the enemy hand lose their collider so the player cannot click
                    // them, while cards given to the player become clickable.
                    if (MatchControllFakeGame.enemyClickedOnTake)
                    {
                        card.parent = enemyHandHolder;
                        card.GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        card.parent = playerHandHolder;
                        card.GetComponent<BoxCollider>().enabled = true;
                    }

                    // Clears the scale the cards showed on the scaled table so they match the
                    // hand.
                    card.localScale = Vector3.one;
                }

                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        // Only the hand that received cards is rearranged.
        if (MatchControllFakeGame.enemyClickedOnTake)
        {
            enemyHandHolder.GetComponent<HandHolder>().FixCards();
        }
        else
        {
            playerHandHolder.GetComponent<HandHolder>().FixCards();
        }

        int whosTurn;
        if (MatchControllFakeGame.instance.isPlayerAttacking)
        {
            whosTurn = 0;
        }
        else
        {
            whosTurn = 1;
        }

        // Unlike the dismiss methods, the attacker flags are not flipped, so the same side attacks
        // again after a take.
        DurakFakeGameManager.instance.RefillHandsWithCards(playerHandHolder.childCount, enemyHandHolder.childCount, whosTurn);

        RefreshTalonOrder();

        // Both take flags are reset here, so a stale take cannot redirect the next transfer.
        MatchControllFakeGame.enemyClickedOnTake = false;
        MatchControllFakeGame.playerClickedOnTake = false;
    }

    //Player side: drop action: prebaci atacnu kartu sa mesta na posob gde mogu da se brane
    public void DropAttackingCards(List<Transform> cards)
    {
        // Turns off each card's GetChild(0).GetChild(0) object before it lands on the table.
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].GetChild(0).GetChild(0).gameObject.SetActive(false);
        }
        
        // Since active slots are the leading children, the active count is the index of the first
        // free slot; with 2 slots in use, three cards fill children 2, 3 and 4, and enough
        // children must exist.
        int groupIndex = ReturnNumberOfGroups();

        for (int i = 0; i < cards.Count; i++)
        {
            Transform swapToTarrget = transform.GetChild(groupIndex);
            cards[i].parent = swapToTarrget;
            swapToTarrget.gameObject.SetActive(true);
            groupIndex++;
        }
        
        RefreshTalonOrder();
        
        // The bot responds to the new attack right away.
        BotMoveDecisionMakerFakeGame.instance.MakeDecision();
    }

    //Bot side: drop action: prebaci atacnu kartu sa mesta na posob gde mogu da se brane
    public void DropAttackingCardsBot(List<Transform> cards)
    {
        // One card plays CARD_THROW after 0.3 s; several play CARD_DRAG_SUCCESSFUL at once.
        if (cards.Count == 1)
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_THROW, 0.3f);
            }
        }
        else
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DRAG_SUCCESSFUL, 0);
            }
        }        
        
        int groupIndex = ReturnNumberOfGroups();

        Debug.Log("groups:" + groupIndex);
        for (int i = 0; i < cards.Count; i++)
        {
            Transform swapToTarrget = transform.GetChild(groupIndex);
            cards[i].parent = swapToTarrget;
            swapToTarrget.gameObject.SetActive(true);
            groupIndex++;
        }
        
        // Unlike the player version, this does not call MakeDecision.
        RefreshTalonOrder();
    }

    //Bot trenutno ne koristi
    private bool CheckIfTalonDefended()
    {
        // Scans every child, inactive ones too; any slot with exactly one card counts as
        // undefended, and empty slots do not block a true result.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).childCount == 1)
            {
                Debug.Log("Talon not fully defended");
                return false;
            }
        }

        Debug.Log("Talon fully defended");
        return true;
    }

    //Player side: drop action: prebaci defendujucu kartu sa mesta na posob gde mogu da se brane
    public void DropDefendingCardWhenClicked(Transform t, Vector3 posOfClick)
    {
        // Expects at least one undefended active slot, since the nearest one to the click receives
        // the card.
        t.GetChild(0).GetChild(0).gameObject.SetActive(false);
        Debug.Log("DropDefendingCard: ");
        Transform closestCardHolder = FindClosestCardHolderWhenClicked(posOfClick);
        Debug.Log("spustio kartu: " + t.name + " na poz: " + closestCardHolder.name);
        closestCardHolder.gameObject.SetActive(true);
        t.parent = closestCardHolder;

        RefreshTalonOrder();
        Card c = t.GetComponent<CardInstanceHolder>().ReturnCard();
        // The bot acts only once every attack has been beaten.
        if (CheckIfTalonDefended())
        {
            BotMoveDecisionMakerFakeGame.instance.MakeDecision();
        }
    }
    
    //Player side: drop action: prebaci defendujucu kartu sa mesta na posob gde mogu da se brane
    public void DropDefendingCard(Transform t, string childName)
    {
        t.GetChild(0).GetChild(0).gameObject.SetActive(false);
        Debug.Log("DropDefendingCard: ");
        Transform swapToTarrget = transform.Find(childName);
        
        // The slot used is the undefended one nearest the card's position; the Find result above
        // is replaced, so childName does not choose the target.
        swapToTarrget = FindClosestCardHolder(t);

        Debug.Log("spustio kartu: " + t.name + " na poz: " + swapToTarrget.name);
        swapToTarrget.gameObject.SetActive(true);
        t.parent = swapToTarrget;

        RefreshTalonOrder();
        Card c = t.GetComponent<CardInstanceHolder>().ReturnCard();
        if (CheckIfTalonDefended())
        {
            BotMoveDecisionMakerFakeGame.instance.MakeDecision();
        }
    }

    //Player side: drop action: prebaci kartu koju je bot spustio (u attacking card slot) sa mesta na posob gde mogu da se brane
    public void EnemyDroptDefendingCard(Transform t, string childName)
    {
        Debug.Log("DropDefendingCard: " + childName);
        // Logs a message when the named slot is missing or does not hold exactly one card.
        Transform swapToTarrget = transform.Find(childName);
        if (swapToTarrget == null || swapToTarrget.childCount != 1)
        {
            Debug.Log("GRESKA");
        }

        swapToTarrget.gameObject.SetActive(true);
        t.parent = swapToTarrget;
        // Resets the card's scale to match the cards already on the table; this method never asks
        // the bot for a decision.
        t.localScale = Vector3.one;

        RefreshTalonOrder();
    }

    //Vraca podlogu na koju spustam mesto na koje ce se spustiti kada je na ekran kliknuto
    //prelazi kroz sve podloge koje nisu slobodne i vraca si koja je najbliza aktuelnoj poziciji
    private Transform FindClosestCardHolderWhenClicked(Vector3 posOfClick)
    {
        // Only slots closer than 1000 units can win, and the strict comparison keeps the lower
        // index on a tie.
        float minDist = 1000;
        int minIndex = -1;
        
        int nOfGroups = ReturnNumberOfGroups();
        for (int i = 0; i < nOfGroups; i++)
        {
            float tmpDist = Vector3.Distance(transform.GetChild(i).position, posOfClick);
            // Exactly one child means an attack still waiting for a defender.
            if (tmpDist < minDist && transform.GetChild(i).childCount==1)
            {
                minDist = tmpDist;
                minIndex = i;
            }
        }
        
        if (minIndex == -1)
        {
            Debug.LogError("nije nadjen slobodan");
        }
        return transform.GetChild(minIndex);
    }
    
    //Vraca podlogu na koju spustam mesto na koje ce se spustiti kada je na ekran kliknuto
    //prelazi kroz sve podloge koje nisu slobodne i vraca si koja je najbliza aktuelnoj poziciji
    private Transform FindClosestCardHolder(Transform t)
    {
        // Same search as the click version, measured from the card's world position instead of a
        // click point.
        float minDist = 1000;
        int minIndex = -1;
        
        int nOfGroups = ReturnNumberOfGroups();
        for (int i = 0; i < nOfGroups; i++)
        {
            float tmpDist = Vector3.Distance(transform.GetChild(i).position, t.position);
            if (tmpDist < minDist && transform.GetChild(i).childCount==1)
            {
                minDist = tmpDist;
                minIndex = i;
            }
        }
        
        if (minIndex == -1)
        {
            Debug.LogError("nije nadjen slobodan");
        }
        
        return transform.GetChild(minIndex);
    }

    private Transform FindFirstNotDefended()
    {
        // Falls back to child 0 when no slot has exactly one card.
        Transform t = transform.GetChild(0);
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).childCount == 1)
            {
                t = transform.GetChild(i);
                break;
            }
        }

        return t;
    }

    private int ReturnNumberOfGroups()
    {
        int n = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            // activeInHierarchy is false for every child when this object itself is inactive, so
            // the count is then 0.
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                n++;
            }
        }

        return n;
    }

    private void RefreshTalonOrder()
    {
        int nNfGroups = ReturnNumberOfGroups();
        // With no active slots the array is left empty and the scale is not changed.
        talonPositions = new Vector3[nNfGroups];

        if (nNfGroups == 0)
        {
            return;
        }
        
        float sqrtRoots = Mathf.Sqrt(nNfGroups);
        Debug.Log("sqrt: " + sqrtRoots);

        int width = 1;
        int height = 1;

        int lastIteration = 0;

        // Finds the smallest integer width not below the square root, i.e. ceil(sqrt(n)); for n =
        // 5, sqrt is about 2.236 and width becomes 3.
        for (int i = 1; i <= nNfGroups; i++)
        {
            float even = Mathf.Sqrt(i);

            if (sqrtRoots <= i)
            {
                Debug.Log("nasao " + i);
                width = i;
                break;
            }
        }
        
        // Number of slots in the last row; a remainder of 0 means the last row is full. n = 5,
        // width 3 gives rows of 3 and 2; n = 4, width 2 gives two full rows.
        lastIteration = nNfGroups % width;

        if (lastIteration == 0)
        {
            lastIteration = width;
            height = nNfGroups / width;
            if (height == 0)
            {
                height = 1;
            }
        }
        else
        {
            // Partial last row adds one extra row, so height equals ceil(n / width).
            height = nNfGroups / width + 1;
        }

        Debug.Log("Sirina: " + width + " visina: " + height);

        float[] verCoors;
        float[] horCoors;

        int globalCounter = 0;
        verCoors = CalculatePositionsHeight(height);
        // Rows are filled top to bottom and left to right, so talonPositions is row-major and
        // matches the slot child order.
        for (int j = 0; j < height; j++)
        {
            if (j == height-1)
            {
                horCoors = CalculatePositionsWidth(lastIteration);
            }
            else
            {
                horCoors = CalculatePositionsWidth(width);
            }
            
            for (int i = 0; i < horCoors.Length; i++)
            {
                talonPositions[globalCounter] = new Vector3(horCoors[i], verCoors[j], 0);
                globalCounter++;
            }
           
        }

        // Wider grids shrink the table so they stay in view.
        SetScale(width);
    }

    private void SetScale(int currWidth)
    {
        // Linear falloff, then clamped: width 1 gives about 1.083, clamped to 1; 2 gives 1.0; 3
        // gives about 0.917; 4 gives about 0.833; 8 and wider give 0.5.
        goToScale = -0.083333f * currWidth + 1.1666666f;
        goToScale = Mathf.Clamp(goToScale, 0.5f, 1f);

        // z stays 1 because only the card plane is scaled.
        currScale = new Vector3(goToScale, goToScale, 1);
    }

    /// <summary>
    /// Returns row y values centred on 0, from top to bottom, spaced by distanceHeight.
    /// </summary>
    private float[] CalculatePositionsHeight(int numOfColons)
    {
        float[] retVal = new float[numOfColons];

        bool even;
        float initialCoor = 0;
        if (numOfColons % 2 == 0)
        {
            even = true;
            // Even count: with distanceHeight 1.5, n = 2 starts at 0.75 giving 0.75, -0.75, and n
            // = 4 starts at 2.25 giving 2.25, 0.75, -0.75, -2.25.
            initialCoor = distanceHeight / 2 + (distanceHeight * numOfColons / 2 - distanceHeight);
        }
        else
        {
            even = false;
            // Odd count uses integer n / 2, so the middle row sits at 0: n = 3 gives 1.5, 0, -1.5,
            // and n = 1 gives 0.
            initialCoor = numOfColons / 2 * distanceHeight;
            Debug.Log("numOfColons: " + numOfColons + " initialCoor: " + initialCoor);
        }

        retVal[0] = initialCoor;
        for (int i = 1; i < numOfColons; i++)
        {
            retVal[i] = retVal[i - 1] - distanceHeight;
        }

        return retVal;
    }

    /// <summary>
    /// Mirror of CalculatePositionsHeight for columns, centred on 0 and going left to right in
    /// steps of distance.
    /// </summary>
    private float[] CalculatePositionsWidth(int numOfColons)
    {
        float[] retVal = new float[numOfColons];

        bool even;
        float initialCoor = 0;
        if (numOfColons % 2 == 0)
        {
            even = true;
            // Even count: with distance 1, n = 2 gives -0.5, 0.5.
            initialCoor = -1 * (distance / 2) + -1* (distance * numOfColons / 2 - distance);
        }
        else
        {
            even = false;
            // Odd count: n = 3 gives -1, 0, 1, so the middle column lands at 0.
            initialCoor = -1*(numOfColons / 2) * distance;
            Debug.Log("numOfColons: " + numOfColons + " initialCoor: " + initialCoor);
        }

        retVal[0] = initialCoor;
        for (int i = 1; i < numOfColons; i++)
        {
            retVal[i] = retVal[i - 1] + distance;
        }

        return retVal;
    }

    /// <summary>
    /// Records the card without setting holdingDefendingCard, so click placement gets no per-frame
    /// highlight.
    /// </summary>
    public void StartedDragingDefendCardWhenClick(Transform card)
    {
        defCardTrans = card;
        defCard = card.GetComponent<CardInstanceHolder>().ReturnCard();
    }
    
    /// <summary>
    /// Starts the per-frame highlighting in Update until the mouse button is released.
    /// </summary>
    public void StartedDragingDefendCard(Transform card)
    {
        defCardTrans = card;
        holdingDefendingCard = true;
        defCard = card.GetComponent<CardInstanceHolder>().ReturnCard();
    }

    public void CheckDragingDefCardMark(Transform defCard)
    {
        int nOfGroups = ReturnNumberOfGroups();
    }


    /// <summary>
    /// Child 0 of the slot is the attacking card; a defender beats it with a higher value of the
    /// same suit, or with any trump against a non-trump. A trump against a trump is judged by the
    /// first rule only.
    /// </summary>
    private bool CheckIfDropIsAvailable(Transform trans)
    {
        Card c = trans.GetChild(0).GetComponent<CardInstanceHolder>().ReturnCard();
        if (c.GetSuit() == defCard.GetSuit() && c.GetValue() < defCard.GetValue())
        {
            return true;
        }
        else if (defCard.GetSuit() == CardControllerScript.adutSuit && c.GetSuit() != CardControllerScript.adutSuit)
        {
            return true;
        }
        else
        {
            Debug.Log("ne moze da se brani sa def s: " + defCard.toString());
            return false;
        }
    }


    void Update()
    {
        // Each active slot moves 20% of the way to its target every frame, so the easing depends
        // on the frame rate; index i works because active slots are the leading children.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                transform.GetChild(i).localPosition = Vector3.Lerp(transform.GetChild(i).localPosition,
                    talonPositions[i],
                    0.2f);
            }
        }

        transform.localScale = Vector3.Lerp(transform.localScale, currScale, 0.2f);

        if (holdingDefendingCard)
        {
            FindFirstNotDefendedAndSelect();
        }

        // Releasing the button ends a drag, so all highlight labels are hidden.
        if (Input.GetMouseButtonUp(0))
        {
            holdingDefendingCard = false;
            ResetCardLabels();
        }
    }

    /// <summary>
    /// Hides the highlight object under each active slot's first card, the same object
    /// FindFirstNotDefendedAndSelect switches on.
    /// </summary>
    private void ResetCardLabels()
    {
        int nOfGroups = ReturnNumberOfGroups();
        for (int i = 0; i < nOfGroups; i++)
        {
            transform.GetChild(i).GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
        }
    }

    //Returnuje kartu koja se atakuje kada se zove
    public Card ReturnAttackingCard(string childName)
    {
        // Matches by name across all children, active or not, and returns the card at index 0; no
        // match gives null.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == childName)
            {
                return transform.GetChild(i).GetChild(0).GetComponent<CardInstanceHolder>().ReturnCard();
            }
        }

        return null;
    }

    //Returnuje sve nebranjene karte
    public Hand NotDefendedCards()
    {
        // Collects the cards of active slots that hold only an attacker, in slot order.
        Hand h = new Hand();

        int nOfGroups = ReturnNumberOfGroups();
        for (int i = 0; i < nOfGroups; i++)
        {
            if(transform.GetChild(i).childCount == 1)
            {
                Card c = transform.GetChild(i).GetChild(0).GetComponent<CardInstanceHolder>().ReturnCard();
                h.AddCard(c);
            }
        }
        
        return h;
    }
    
    //Returnuje sve nebranjene karte
    public List<Transform> NotDefendedCardsTransforms()
    {
        // Same selection as NotDefendedCards, but returns the attacking card transforms instead of
        // Card values.
        List<Transform> retVal = new List<Transform>();

        int nOfGroups = ReturnNumberOfGroups();
        for (int i = 0; i < nOfGroups; i++)
        {
            if(transform.GetChild(i).childCount == 1)
            {
                retVal.Add(transform.GetChild(i).GetChild(0));
            }
        }

        return retVal;
    }

    //Main Logic: na svakom frejmu trazi prvu nenbranjenu kartu na polju koje je najblize potencijalnoj defendujucoj karti
    //i proverava da li se na tu poziciju sa trenutnom defendujucom kartom može spustiti. 
    //Ukoliko se može spustiti debeli markerček se zapali. Inače je ugašen.
    private void FindFirstNotDefendedAndSelect()
    {
        // When the dragged hand is below world y -3 it is treated as off the table; labels are
        // hidden once on the frame it crosses down.
        if (dragingHandHolder.transform.position.y < -3)
        {
            if (marksActive)
            {
                marksActive = false;
                ResetCardLabels();
            }

            return;
        }
        else
        {
            if (!marksActive)
            {
                marksActive = true;
            }
        }

        // Picks the undefended slot nearest the dragged card, with the same rules as
        // FindClosestCardHolder.
        float minDist = 1000;
        int minIndex = -1;

        int nOfGroups = ReturnNumberOfGroups();
        for (int i = 0; i < nOfGroups; i++)
        {
            float tmpDist = Vector3.Distance(transform.GetChild(i).position, defCardTrans.position);
            if (tmpDist < minDist && transform.GetChild(i).childCount == 1)
            {
                minDist = tmpDist;
                minIndex = i;
            }
        }

        if (minIndex == -1)
        {
            Debug.Log("nije nadjen slobodan");
            return;
        }

        bool canBeDefended = CheckIfDropIsAvailable(transform.GetChild(minIndex));
        
        // Lights only the chosen slot and only when the drop would beat it; every other active
        // slot is switched off, so at most one label shows.
        for (int i = 0; i < nOfGroups; i++)
        {
            if (i == minIndex)
            {
                if (canBeDefended)
                {
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    transform.GetChild(i).GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
                }
            }
            else
            {
                transform.GetChild(i).GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
            }
        }
    }
    
    public bool CheckDropingDefendingCardWhenClick(Vector3 posOfClick)
    {
        // Uses the same search as FindClosestCardHolderWhenClicked, so a true result refers to the
        // slot that DropDefendingCardWhenClicked would fill for the same click; defCard must
        // already be set.
        float minDist = 1000;
        int minIndex = -1;

        int nOfGroups = ReturnNumberOfGroups();
        for (int i = 0; i < nOfGroups; i++)
        {
            float tmpDist = Vector3.Distance(transform.GetChild(i).position, posOfClick);
            if (tmpDist < minDist && transform.GetChild(i).childCount == 1)
            {
                minDist = tmpDist;
                minIndex = i;
            }
        }

        // No undefended slot in reach means the drop is refused.
        if (minIndex == -1)
        {
            Debug.Log("nije nadjen slobodan");
            return false;
        }

        bool canBeDefended = CheckIfDropIsAvailable(transform.GetChild(minIndex));

        return canBeDefended;
    }
    
    public bool CheckSingleDropDefendingCard(Transform cardTransform)
    {
        // True when the card can beat at least one undefended active slot.
        List<Transform> retVal = CheckIfDropIsAvailableAnywhere(cardTransform);

        return retVal.Count > 0;
    }
    
    //Proverava da li se na trenutnu poziciju defendujuce karte može spustiti
    public bool CheckDropingDefendingCard()
    {
        // Same check as the click version, measured from defCardTrans instead of a click point.
        float minDist = 1000;
        int minIndex = -1;

        int nOfGroups = ReturnNumberOfGroups();
        for (int i = 0; i < nOfGroups; i++)
        {
            float tmpDist = Vector3.Distance(transform.GetChild(i).position, defCardTrans.position);
            if (tmpDist < minDist && transform.GetChild(i).childCount == 1)
            {
                minDist = tmpDist;
                minIndex = i;
            }
        }

        if (minIndex == -1)
        {
            Debug.Log("nije nadjen slobodan");
            return false;
        }

        bool canBeDefended = CheckIfDropIsAvailable(transform.GetChild(minIndex));

        return canBeDefended;
    }

    //Return sve karte na talonu (i atakujuce i defendujuce)
    public Hand ReturnAllCardsOnTalon()
    {
        // Collects each active slot's cards in child order, attacker first, then its defender if
        // present.
        Hand h = new Hand();

        int nOfGroups = ReturnNumberOfGroups();
        for (int j = 0; j < nOfGroups; j++)
        {
            for (int i = 0; i < transform.GetChild(j).childCount; i++)
            {
                Card c = transform.GetChild(j).GetChild(i).GetComponent<CardInstanceHolder>().ReturnCard();
                h.AddCard(c);
            }
        }

        return h;
    }
    
    //Provera da li postoji nebranjena karta na talonu. Ukoliko je vraca true.
    public bool CheckTake()
    {
        // True when any active slot lacks exactly two cards; an empty table gives false.
        bool res = false;

        int nOfGroups = ReturnNumberOfGroups();
        for (int i = 0; i < nOfGroups; i++)
        {
            if (transform.GetChild(i).childCount != 2)
            {
                res = true;
            }
        }

        return res;
    }
    
    // Provera da li je svaka karta na talonu odbranjena. Ukoliko jeste, pass je dozvoljen
    public bool CheckPass()
    {
        Debug.Log("CheckPass");
        bool res = true;

        int nOfGroups = ReturnNumberOfGroups();
        // An empty table can't be passed, so both this and CheckTake return false there.
        if (nOfGroups == 0)
        {
            Debug.Log("ne moze pass na prazan talon");
            return false;
        }
        
        // Any slot without exactly two cards blocks the pass.
        for (int i = 0; i < nOfGroups; i++)
        {
            if (transform.GetChild(i).childCount != 2)
            {
                Debug.Log("CheckPass");
                res = false;
            }
        }

        return res;
    }

    //Vraca listu karata na koje se kud mogla može spustiti drugačija karta
    //Koristi se u slučaju da se odmah po preuzimanju kada karta dotakne sto aktivira spuštanje i prebacivanje u decu gde će se branit
    //Koristi se da se odredi da li postoju karte koje se mogu odbranit
    public List<Transform> CheckIfDropIsAvailableAnywhere(Transform cardTrans)
    {
        // Applies the beat rule of CheckIfDropIsAvailable with the given card as defender and
        // returns the matching slots.
        List<Transform> retVal = new List<Transform>();

        Card c = cardTrans.GetComponent<CardInstanceHolder>().ReturnCard();
            
        int nOfGroups = ReturnNumberOfGroups();
        bool canBeDefended = false;
        for (int i = 0; i < nOfGroups; i++)
        {
            if (transform.GetChild(i).childCount == 1)
            {
                Card attCard = transform.GetChild(i).GetChild(0).GetComponent<CardInstanceHolder>().ReturnCard();
                if (attCard.GetSuit() == c.GetSuit() && attCard.GetValue() < c.GetValue())
                {
                    retVal.Add(transform.GetChild(i));
                }
                else if (c.GetSuit() == CardControllerScript.adutSuit &&
                         attCard.GetSuit() != CardControllerScript.adutSuit)
                {
                    retVal.Add(transform.GetChild(i));
                }
            }
        }

        return retVal;
    }
    
    //Vraca listu karata koje se mogu prebiti datom kartom
    public List<Transform> GetCardsYouCanDefend(Transform cardTrans)
    {
        // Same test as CheckIfDropIsAvailableAnywhere, but returns the attacking cards inside
        // those slots.
        List<Transform> retVal = new List<Transform>();

        Card c = cardTrans.GetComponent<CardInstanceHolder>().ReturnCard();
            
        int nOfGroups = ReturnNumberOfGroups();
        bool canBeDefended = false;
        for (int i = 0; i < nOfGroups; i++)
        {
            if (transform.GetChild(i).childCount == 1)
            {
                Card attCard = transform.GetChild(i).GetChild(0).GetComponent<CardInstanceHolder>().ReturnCard();
                if (attCard.GetSuit() == c.GetSuit() && attCard.GetValue() < c.GetValue())
                {
                    retVal.Add(transform.GetChild(i).GetChild(0));
                }
                else if (c.GetSuit() == CardControllerScript.adutSuit &&
                         attCard.GetSuit() != CardControllerScript.adutSuit)
                {
                    retVal.Add(transform.GetChild(i).GetChild(0));
                }
            }
        }

        return retVal;
    }

    //Kod botovog obrambenog poteza provera i atomatsko ispunjavanje posle spustanja prave karte
    public bool DropDefendingCardBotSolution(Transform t, string childName)
    {
        Debug.Log("pokusava da baci " + t.name + " na dete " + childName);
        // The throw sound plays before validation, so it is heard even when the drop is refused.
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_THROW, 0);
        }
        
        Debug.Log("DropDefendingCard: ");
        Transform swapToTarrget = transform.Find(childName);
        // Rejects a missing slot or one that doesn't hold exactly one card; whether the card beats
        // the attack is not checked here.
        if (swapToTarrget == null || swapToTarrget.childCount != 1)
        {
            Debug.Log("greska: spusta tamo gde nije dozvoljeno");
            return false;
        }

        Debug.Log("spustio kartu: " + t.name + " na poz: " + swapToTarrget.name);
        swapToTarrget.gameObject.SetActive(true);
        t.parent = swapToTarrget;

        // Unlike DropDefendingCardBot, this does not ask the bot for a decision.
        RefreshTalonOrder();
        Card c = t.GetComponent<CardInstanceHolder>().ReturnCard();

        return true;
    }
   
    public void DropDefendingCardBot(Transform t, string childName)
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_THROW, 0);
        }
        
        Debug.Log("DropDefendingCard: ");
        // No validation here: the named slot is used as found.
        Transform swapToTarrget = transform.Find(childName);

        Debug.Log("spustio kartu: " + t.name + " na poz: " + swapToTarrget.name);
        swapToTarrget.gameObject.SetActive(true);
        t.parent = swapToTarrget;

        RefreshTalonOrder();
        Card c = t.GetComponent<CardInstanceHolder>().ReturnCard();
        // After placing its defender the bot immediately decides its next move.
        BotMoveDecisionMakerFakeGame.instance.MakeDecision();
    }
}

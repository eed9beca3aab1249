/*
 * Manages the cards on the table in a Durak game. Each child of this object is a group slot, and
 * its active groups hold cards in play. A group with one card holds an undefended attack; one with
 * two cards is defended, and child 0 is always the attacking card. RefreshTalonOrder lays active
 * groups out in a near-square grid and picks a scale, and Update eases groups toward these
 * targets. Attacks fill the next inactive groups. Defences go to the nearest undefended group,
 * checked against the card recorded by StartedDraging*. A round ends through DismissCardsOnTalon
 * or TransferCardsToDefender.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class TalonController : MonoBehaviour
{
    public static TalonController instance;
    public GameObject localPlayer;
    public Transform cardPoolHolder;
    public Transform dismissedCardsHolder;

    public Transform playerHandHolder;
    public Transform enemyHandHolder;
    /// <summary>
    /// Target local positions for active groups, rebuilt on each refresh; its length equals the
    /// active group count.
    /// </summary>
    private Vector3[] talonPositions;
    private float goToScale = 1f;
    /// <summary>
    /// Target scale for the whole table, eased toward in Update.
    /// </summary>
    private Vector3 currScale = new Vector3(1f, 1f, 1f);
    public float distanceHeight = 1.5f;
    public float distance = 1f;

    public SpriteRenderer backSprite;

    public UnityEvent cardChangedParent;


    /// <summary>
    /// Card being dragged or clicked for defence; CheckIfDropIsAvailable and the highlight code
    /// need these set first.
    /// </summary>
    private Transform defCardTrans;
    private Card defCard;
    private bool holdingDefendingCard = false;
    /// <summary>
    /// Tracks whether highlights may be on, so they are cleared only once when the drag leaves the
    /// table area.
    /// </summary>
    private bool marksActive = false;

    public DragingHandHolder dragingHandHolder;



    public bool CheckSingleDropDefendingCard(Transform cardTransform)
    {
        // True when the card beats at least one undefended attacking card.
        List<Transform> avail = CheckIfDropIsAvailableAnywhere(cardTransform);
        if (avail.Count > 0)
        {
            return true;
        }
        return false;
    }

    public List<Transform> CheckIfDropIsAvailableAnywhere(Transform cardTrans)
    {
        List<Transform> availableSlots = new List<Transform>();

        // The card being tested as a defender.
        Card card2 = cardTrans.GetComponent<CardInstanceHolder>().ReturnCard();

        // Indexing 0..count-1 assumes the active groups are the leading children;
        // DropAttackingCards keeps this by filling from that index onward.
        int numOfActiveGroups = ReturnNumberOfGroups();


        for (int i = 0; i < numOfActiveGroups; i++)
        {

            if (transform.GetChild(i).childCount == 1)
            {
                Card card1 = transform.GetChild(i).GetChild(0).GetComponent<CardInstanceHolder>().ReturnCard();

                // A card beats another of the same suit with a higher value, or any non-trump card
                // if it is trump. Example: trump on a non-trump 10 is allowed; a non-trump 6 on a
                // trump 9 is not.
                if (card1.GetSuit() == card2.GetSuit() && card1.GetValue() < card2.GetValue())
                {
                    availableSlots.Add(transform.GetChild(i));
                }
                else if (card2.GetSuit() == CardControllerScript.adutSuit && card1.GetSuit() != CardControllerScript.adutSuit)
                {
                    availableSlots.Add(transform.GetChild(i));
                }
            }
        }

        return availableSlots;
    }

    public void DismissCardsOnTalon()
    {
        // Running count of dismissed cards, used to space sounds 0.3 s apart: the third card plays
        // its sound 0.6 s after the first.
        int i = 0;
        for (int childsIterator = 0; childsIterator < transform.childCount; childsIterator++)
        {
            if (transform.GetChild(childsIterator).gameObject.activeInHierarchy)
            {
                // The first pass takes only cards at index 1 and up, the defending cards, so these
                // go to the dismissed pile before the attacking cards.
                for (int subChildsIterator = transform.GetChild(childsIterator).childCount - 1; subChildsIterator >= 1; subChildsIterator--)
                {
                    Transform toMove = transform.GetChild(childsIterator).GetChild(subChildsIterator);
                    dismissedCardsHolder.GetComponent<DismissedCardsInitialRotate>().AddCard(toMove);
                    if (SoundManager.instance != null)
                    {
                        SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DISMISSED, i * 0.3f);
                    }
                    i++;
                }
            }
        }
        for (int childsIterator = 0; childsIterator < transform.childCount; childsIterator++)
        {
            if (transform.GetChild(childsIterator).gameObject.activeInHierarchy)
            {
                // The second pass takes what is left, down to index 0, then deactivates the
                // emptied group.
                for (int subChildsIterator = transform.GetChild(childsIterator).childCount - 1; subChildsIterator >= 0; subChildsIterator--)
                {
                    Transform toMove = transform.GetChild(childsIterator).GetChild(subChildsIterator);
                    dismissedCardsHolder.GetComponent<DismissedCardsInitialRotate>().AddCard(toMove);
                    if (SoundManager.instance != null)
                    {
                        SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DISMISSED, i * 0.3f);
                    }
                    i++;
                }
                transform.GetChild(childsIterator).gameObject.SetActive(false);
            }
        }
        cardChangedParent.Invoke();
        // The player asks for cards based on its current hand size, then attacker and defender
        // swap.
        localPlayer.GetComponent<PlayerControllerDurak>().RequestNewCards(playerHandHolder.childCount);
        CardControllerScript.instance.isPlayerAttacking = !CardControllerScript.instance.isPlayerAttacking;
    }

    void Awake()
    {
        instance = this;
    }

    void OnEnable()
    {
        // Rebuilds the layout on enable, so talonPositions exists before Update reads it.
        RefreshTalonOrder();
    }

    public void TransferCardsToDefender()
    {
        for (int childsIterator = 0; childsIterator < transform.childCount; childsIterator++)
        {
            if (transform.GetChild(childsIterator).gameObject.activeInHierarchy)
            {
                // Iterates backward because setting parent removes the card from this group,
                // shifting later indices.
                for (int subChildsIterator = transform.GetChild(childsIterator).childCount - 1; subChildsIterator >= 0; subChildsIterator--)
                {
                    Transform toMove = transform.GetChild(childsIterator).GetChild(subChildsIterator);
                    if (CardControllerScript.enemyClickedOnTake)
                    {
                        if (SoundManager.instance != null)
                        {
                            SoundManager.instance.PlaySoundWithDelay(SoundType.CARDS_DEAL_CARD, 0f);

                        }
                        // The enemy's taken cards are shown face down and cannot be clicked.
                        toMove.parent = enemyHandHolder;
                        Sprite backSpr = backSprite.sprite;
                        toMove.GetComponent<CardInstanceHolder>().SetSprite(backSpr);
                        toMove.GetComponent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        // The player's taken cards become clickable again.
                        toMove.parent = playerHandHolder;
                        toMove.GetComponent<BoxCollider>().enabled = true;

                    }
                    toMove.localScale = Vector3.one;
                }
                transform.GetChild(childsIterator).gameObject.SetActive(false);
            }
        }
        if (CardControllerScript.enemyClickedOnTake)
        {
            enemyHandHolder.GetComponent<HandHolder>().FixCards();
            // Only when the enemy took does the player request a refill; after the player takes,
            // only the hand layout is fixed.
            localPlayer.GetComponent<PlayerControllerDurak>().RequestNewCards(playerHandHolder.childCount);


        }
        else
        {
            playerHandHolder.GetComponent<HandHolder>().FixCards();
        }
        RefreshTalonOrder();
        // Both take flags are cleared so the next round starts fresh.
        CardControllerScript.enemyClickedOnTake = false;
        CardControllerScript.playerClickedOnTake = false;

    }

    public Hand NotDefendedCards()
    {

        // Collects the attacking card of each group that holds only one card.
        Hand returnHand = new Hand();

        int numOfActiveGroups = ReturnNumberOfGroups();

        //ako je samo jedno dete, nista nije branjeno
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            if (transform.GetChild(i).childCount == 1)
            {
                Card crd = transform.GetChild(i).GetChild(0).GetComponent<CardInstanceHolder>().ReturnCard();
                returnHand.AddCard(crd);
            }
        }
        return returnHand;
    }

    public void DropAttackingCards(List<Transform> cards)
    {
        for (int i = 0; i < cards.Count; i++)
        {
            // The same child path is switched off on each card before it is placed.
            cards[i].GetChild(0).GetChild(0).gameObject.SetActive(false);
        }

        // New attacks fill the inactive groups after the active ones. Example: with 2 active
        // groups, three cards go to children 2, 3 and 4. Enough child slots must exist.
        int pos = ReturnNumberOfGroups();
        for (int i = 0; i < cards.Count; i++)
        {
            Transform holderTrans = transform.GetChild(pos);
            cards[i].parent = holderTrans;
            holderTrans.gameObject.SetActive(true);
            pos++;
        }
        RefreshTalonOrder();
    }


    public void DropDefendingCardWhenClicked(Transform t, Vector3 posOfClick)
    {
        t.GetChild(0).GetChild(0).gameObject.SetActive(false);
        Debug.Log("DropDefendingCard: ");

        // The defence goes to the undefended group nearest to the click point.
        Transform holder = FindClosestCardHolderWhenClicked(posOfClick);
        Debug.Log("spustio kartu: " + t.name + " na poz: " + holder.name);

        holder.gameObject.SetActive(true);
        t.parent = holder;

        RefreshTalonOrder();
        Card cc = t.GetComponent<CardInstanceHolder>().ReturnCard();
        // The group's name identifies the slot for SendDeffCard, and EnemyDroptDefendingCard and
        // ReturnAttackingCard look a slot up by name.
        localPlayer.GetComponent<PlayerControllerDurak>().SendDeffCard(cc, holder.name);
    }

    public void DropDefendingCard(Transform t, string childName)
    {
        t.GetChild(0).GetChild(0).gameObject.SetActive(false);
        Debug.Log("DropDefendingCard: ");

        // In drag mode, the nearest slot is measured from the card's own position.
        Transform holder = FindClosestCardHolder(t);
        Debug.Log("spustio kartu: " + t.name + " na poz: " + holder.name);

        holder.gameObject.SetActive(true);
        t.parent = holder;
        RefreshTalonOrder();
        Card cc = t.GetComponent<CardInstanceHolder>().ReturnCard();
        localPlayer.GetComponent<PlayerControllerDurak>().SendDeffCard(cc, holder.name);

    }

    public void EnemyDroptDefendingCard(Transform t, string childName)
    {
        Debug.Log("DropDefendingCard: " + childName);

        // Looks up the slot by the name the other side sent and makes the card its second child.
        Transform currCardHolder = transform.Find(childName);
        if (currCardHolder == null || currCardHolder.childCount != 1)
        {
            Debug.Log("GRESKA");
        }
        currCardHolder.gameObject.SetActive(true);
        t.parent = currCardHolder;
        // Resets scale so the card, which comes from another holder, starts at unit size before
        // the group's own easing.
        t.localScale = Vector3.one;
        RefreshTalonOrder();

    }

    Transform FindClosestCardHolderWhenClicked(Vector3 posOfClick)
    {
        // Search starts at 1000 units, so only groups closer than that can win; only groups
        // holding exactly one card qualify.
        float minDist = 1000f;
        int choosenIndex = -1;
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            float dist = Vector3.Distance(transform.GetChild(i).position, posOfClick);
            if (dist < minDist && transform.GetChild(i).childCount == 1)
            {
                minDist = dist;
                choosenIndex = i;
            }
        }
        if (choosenIndex == -1)
        {
            Debug.LogError("nije nadjen slobodan");
        }
        return transform.GetChild(choosenIndex);
    }

    Transform FindClosestCardHolder(Transform t)
    {
        // Same nearest-undefended search as the click version, but measured from the card
        // transform.
        float minDist = 1000f;
        int choosenIndex = -1;
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            float dist = Vector3.Distance(transform.GetChild(i).position, t.position);
            if (dist < minDist && transform.GetChild(i).childCount == 1)
            {
                minDist = dist;
                choosenIndex = i;
            }
        }
        if (choosenIndex == -1)
        {
            Debug.LogError("nije nadjen slobodan");
        }
        return transform.GetChild(choosenIndex);
    }

    Transform FindFirstNotDefended()
    {
        // Falls back to child 0 when no group holds a single card.
        Transform choosen = transform.GetChild(0);
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).childCount == 1)
            {
                choosen = transform.GetChild(i);
                break;
            }
        }
        return choosen;
    }

    int ReturnNumberOfGroups()
    {
        // Counts active groups. Both the layout and every index loop here use this count.
        int numOfActiveGroups = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                numOfActiveGroups++;
            }
        }
        return numOfActiveGroups;
    }

    void RefreshTalonOrder()
    {
        int numOfElements = ReturnNumberOfGroups();
        talonPositions = new Vector3[numOfElements];
        if (numOfElements == 0)
        {
            return;
        }
        // Width becomes the smallest integer at or above the square root of the count. Example: 5
        // groups give sqrt 2.236, so width 3, fullSize 5 % 3 = 2 and height 5 / 3 + 1 = 2, laying
        // out 3 groups on top and 2 below. With 4 groups, width 2 and remainder 0, so fullSize 2
        // and height 2.
        float sqrtn = Mathf.Sqrt(numOfElements);

        Debug.Log("sqrt: " + sqrtn);
        int width = 1;
        int height = 1;
        int fullSize = 0;
        for (int i = 1; i <= numOfElements; i++)
        {
            if (sqrtn <= i)
            {
                Debug.Log("nasao " + i);
                width = i;
                break;
            }
        }
        fullSize = numOfElements % width;
        if (fullSize == 0)
        {
            // An exact fit makes the last row full width.
            fullSize = width;
            height = numOfElements / width;
            if (height == 0)
            {
                height = 1;
            }
        }
        else
        {
            height = numOfElements / width + 1;
        }

        Debug.Log("Sirina: " + width + " visina: " + height);

        float[] yOffsets = CalculatePositionsHeight(height);
        float[] xOffsets;
        int help = 0;
        // Positions are filled row by row in child order, and only the last row uses the shorter
        // fullSize width.
        for (int i = 0; i < height; i++)
        {
            if (i == height - 1)
            {
                xOffsets = CalculatePositionsWidth(fullSize);

            }
            else
            {
                xOffsets = CalculatePositionsWidth(width);

            }
            for (int j = 0; j < xOffsets.Length; j++)
            {
                talonPositions[help] = new Vector3(xOffsets[j], yOffsets[i], 0);
                help++;
            }
        }
        // Scale depends only on columns.
        SetScale(width);
        // Listeners are notified after each relayout.
        cardChangedParent.Invoke();
    }

    void SetScale(int currWidth)
    {
        // Linear in column count, then clamped. Example: width 2 gives 1.0, width 4 about 0.833,
        // width 8 gives 0.5; width 1 computes 1.083 and is clamped to 1.
        goToScale = -0.083333f * currWidth + 1.1666666f;
        goToScale = Mathf.Clamp(goToScale, 0.5f, 1f);
        currScale = new Vector3(goToScale, goToScale, 1f);
    }

    float[] CalculatePositionsHeight(int numOfColons)
    {
        float[] offsets = new float[numOfColons];
        float initialCoor = 0f;
        // Centres rows vertically from the top. Example with distanceHeight 1.5: two rows start at
        // 0.75, giving 0.75 and -0.75; three rows start at 3 / 2 = 1 (integer division) times 1.5,
        // giving 1.5, 0 and -1.5.
        if (numOfColons % 2 == 0)
        {
            initialCoor = distanceHeight / 2f + (distanceHeight * numOfColons / 2f - distanceHeight);

        }
        else
        {
            initialCoor = numOfColons / 2 * distanceHeight;
            Debug.Log("numOfColons: " + numOfColons + " initialCoor: " + initialCoor);
        }
        offsets[0] = initialCoor;
        for (int i = 1; i < numOfColons; i++)
        {
            offsets[i] = offsets[i - 1] - distanceHeight;
        }
        return offsets;
    }

    float[] CalculatePositionsWidth(int numOfColons)
    {
        float[] offsets = new float[numOfColons];
        float initialCoor = 0f;
        if (numOfColons % 2 == 0)
        {
            // Centres columns horizontally from the left. Example with distance 1: two columns
            // give -0.5 and 0.5; three give -1, 0 and 1.
            initialCoor = -1 * (distance / 2f) + -1 * (distance * numOfColons / 2f - distance);

        }
        else
        {
            initialCoor = -1 * (numOfColons / 2) * distance;
            Debug.Log("numOfColons: " + numOfColons + " initialCoor: " + initialCoor);
        }
        offsets[0] = initialCoor;
        for (int i = 1; i < numOfColons; i++)
        {
            offsets[i] = offsets[i - 1] + distance;
        }
        return offsets;
    }

    public void StartedDragingDefendCardWhenClick(Transform card)
    {
        // Click mode leaves holdingDefendingCard false, so no live highlighting runs.
        defCardTrans = card;
        defCard = card.GetComponent<CardInstanceHolder>().ReturnCard();
    }

    public void StartedDragingDefendCard(Transform card)
    {
        defCardTrans = card;
        // Drag mode enables the per-frame highlighting in Update until the mouse button is
        // released.
        holdingDefendingCard = true;
        defCard = card.GetComponent<CardInstanceHolder>().ReturnCard();
    }

    bool CheckIfDropIsAvailable(Transform trans)
    {
        // Compares the recorded defending card with the group's attacking card, using the same
        // beat rule as CheckIfDropIsAvailableAnywhere.
        Card card1 = trans.GetChild(0).GetComponent<CardInstanceHolder>().ReturnCard();

        if (card1.GetSuit() == defCard.GetSuit() && card1.GetValue() < defCard.GetValue())
        {
            return true;
        }
        else if (defCard.GetSuit() == CardControllerScript.adutSuit && card1.GetSuit() != CardControllerScript.adutSuit)
        {
            return true;
        }

        return false;
    }

    void Update()
    {

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                // Eases each active group 20% of the way per frame, so the speed depends on frame
                // rate; target index i assumes active groups lead the children.
                transform.GetChild(i).localPosition = Vector3.Lerp(transform.GetChild(i).localPosition, talonPositions[i], 0.2f);
            }
        }
        transform.localScale = Vector3.Lerp(transform.localScale, currScale, 0.2f);

        //Labeling
        if (holdingDefendingCard)
        {
            FindFirstNotDefendedAndSelect();
        }

        // Releasing the mouse ends the drag highlighting and clears all labels.
        if (Input.GetMouseButtonUp(0))
        {
            holdingDefendingCard = false;
            ResetCardLabels();
        }
    }

    void ResetCardLabels()
    {
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            // The label sits three levels below the group's attacking card.
            transform.GetChild(i).GetChild(0).GetChild(0).GetChild(0).gameObject.SetActive(false);
        }
    }

    public Card ReturnAttackingCard(string childName)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name == childName)
            {
                // Returns the attacking card of the named group, or null when no child has that
                // name.
                return transform.GetChild(i).GetChild(0).GetComponent<CardInstanceHolder>().ReturnCard();
            }
        }
        return null;
    }

    void FindFirstNotDefendedAndSelect()
    {
        // Below y = -3 the dragged card is treated as off the table, and highlights are cleared
        // once.
        if (dragingHandHolder.transform.position.y < -3f)
        {
            if (marksActive)
            {
                marksActive = false;
                ResetCardLabels();
            }
            return;
        }
        if (!marksActive)
        {
            marksActive = true;
        }

        float minDist = 1000f;
        int choosenIndex = -1;
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            float dist = Vector3.Distance(transform.GetChild(i).position, defCardTrans.position);
            if (dist < minDist && transform.GetChild(i).childCount == 1)
            {
                minDist = dist;
                choosenIndex = i;
            }
        }
        if (choosenIndex == -1)
        {
            Debug.Log("nije nadjen slobodan");
            return;
        }
        // Only the nearest undefended group may be highlighted, and only if the card can beat it;
        // all others are turned off.
        bool isAvail = CheckIfDropIsAvailable(transform.GetChild(choosenIndex));

        for (int i = 0; i < numOfActiveGroups; i++)
        {
            if (i == choosenIndex)
            {
                if (isAvail)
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

    /// <summary>
    /// Click-mode test: true only if the nearest undefended group to the click can be beaten by the
    /// recorded card.
    /// </summary>
    public bool CheckDropingDefendingCardWhenClick(Vector3 posOfClick)
    {
        float minDist = 1000f;
        int choosenIndex = -1;
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            float dist = Vector3.Distance(transform.GetChild(i).position, posOfClick);
            if (dist < minDist && transform.GetChild(i).childCount == 1)
            {
                minDist = dist;
                choosenIndex = i;
            }
        }
        if (choosenIndex == -1)
        {
            Debug.Log("nije nadjen slobodan");
            return false;
        }
        bool isAvail = CheckIfDropIsAvailable(transform.GetChild(choosenIndex));

        return isAvail;

    }

    /// <summary>
    /// Drag-mode test: measured from the dragged card's current position.
    /// </summary>
    public bool CheckDropingDefendingCard()
    {
        float minDist = 1000f;
        int choosenIndex = -1;
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            float dist = Vector3.Distance(transform.GetChild(i).position, defCardTrans.position);
            if (dist < minDist && transform.GetChild(i).childCount == 1)
            {
                minDist = dist;
                choosenIndex = i;
            }
        }
        if (choosenIndex == -1)
        {
            Debug.Log("nije nadjen slobodan");
            return false;
        }
        bool isAvail = CheckIfDropIsAvailable(transform.GetChild(choosenIndex));

        return isAvail;
    }

    public Hand ReturnAllCardsOnTalon()
    {
        // Gathers every card, attacking and defending, from all active groups.
        Hand cc = new Hand();
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                Card card = transform.GetChild(i).GetChild(j).GetComponent<CardInstanceHolder>().ReturnCard();
                cc.AddCard(card);
            }
        }
        return cc;
    }

    /// <summary>
    /// True if any active group lacks a defender. With no active groups it returns false.
    /// </summary>
    public bool CheckTake()
    {
        bool toReturn = false;
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            if (transform.GetChild(i).childCount != 2)
            {
                toReturn = true;
            }
        }
        return toReturn;
    }

    /// <summary>
    /// True only when every active group holds exactly two cards. With no active groups it returns
    /// true.
    /// </summary>
    public bool CheckPass()
    {
        bool toReturn = true;
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            if (transform.GetChild(i).childCount != 2)
            {
                toReturn = false;
            }
        }
        return toReturn;
    }
}

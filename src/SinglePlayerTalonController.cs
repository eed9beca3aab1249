using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The table of the local two-seat game, shared by both seats. Each child is a slot holder: in an
/// active holder child 0 is the attacking card and child 1, when present, the card beating it. The
/// active holders are always the leading children, and an inactive holder must be ready for every
/// attacking card.
/// </summary>
public class SinglePlayerTalonController : MonoBehaviour
{
    public Transform dismissedCardsHolder;
    public float distanceHeight = 1.5f;
    public float distance = 1f;

    private Vector3[] talonPositions;
    private Vector3 currScale = new Vector3(1f, 1f, 1f);
    private Transform defCardTrans;
    private Card defCard;

    void OnEnable()
    {
        RefreshTalonOrder();
    }

    void Update()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                transform.GetChild(i).localPosition = Vector3.Lerp(transform.GetChild(i).localPosition, talonPositions[i], 0.2f);
            }
        }
        transform.localScale = Vector3.Lerp(transform.localScale, currScale, 0.2f);
    }

    int ReturnNumberOfGroups()
    {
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

    /// <summary>
    /// Each card opens the next holder after the active ones; its playable mark is hidden.
    /// </summary>
    public void DropAttackingCards(List<Transform> cards)
    {
        int pos = ReturnNumberOfGroups();
        for (int i = 0; i < cards.Count; i++)
        {
            cards[i].GetChild(0).GetChild(0).gameObject.SetActive(false);
            Transform holderTrans = transform.GetChild(pos);
            cards[i].parent = holderTrans;
            holderTrans.gameObject.SetActive(true);
            pos++;
        }
        RefreshTalonOrder();
    }

    public void StartedDragingDefendCard(Transform card)
    {
        defCardTrans = card;
        defCard = card.GetComponent<CardInstanceHolder>().ReturnCard();
    }

    /// <summary>
    /// The dragged card must beat the open slot nearest to it.
    /// </summary>
    public bool CheckDropingDefendingCard()
    {
        Transform holder = FindClosestCardHolder(defCardTrans);
        if (holder == null)
        {
            Debug.Log("nije nadjen slobodan");
            return false;
        }
        return CheckIfDropIsAvailable(holder);
    }

    bool CheckIfDropIsAvailable(Transform trans)
    {
        Card card1 = trans.GetChild(0).GetComponent<CardInstanceHolder>().ReturnCard();

        if (card1.GetSuit() == defCard.GetSuit() && card1.GetValue() < defCard.GetValue())
        {
            return true;
        }
        else if (defCard.GetSuit() == SinglePlayerCardController.adutSuit && card1.GetSuit() != SinglePlayerCardController.adutSuit)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The open holder (attacking card only) nearest to t, or null when every slot is beaten.
    /// </summary>
    Transform FindClosestCardHolder(Transform t)
    {
        float minDist = 1000f;
        Transform choosen = null;
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            float dist = Vector3.Distance(transform.GetChild(i).position, t.position);
            if (dist < minDist && transform.GetChild(i).childCount == 1)
            {
                minDist = dist;
                choosen = transform.GetChild(i);
            }
        }
        return choosen;
    }

    /// <summary>
    /// Places the card on the open slot nearest to where it was released and tells the attacker
    /// which holder it beat.
    /// </summary>
    public void DropDefendingCard(Transform t, string childName)
    {
        t.GetChild(0).GetChild(0).gameObject.SetActive(false);
        Transform holder = FindClosestCardHolder(t);
        Debug.Log("spustio kartu: " + t.name + " na poz: " + holder.name);

        t.parent = holder;
        RefreshTalonOrder();
        Card cc = t.GetComponent<CardInstanceHolder>().ReturnCard();
        SinglePlayerManager.instance.PlayerDropedDefendingCard(Card.CardToJSON(cc), holder.name);
    }

    /// <summary>
    /// Each defending card was placed and sent as the bot played it, so nothing is left to do.
    /// </summary>
    public void BotFinishedDefending()
    {
    }

    public Hand ReturnAllCardsOnTalon()
    {
        Hand cc = new Hand();
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            for (int j = 0; j < transform.GetChild(i).childCount; j++)
            {
                cc.AddCard(transform.GetChild(i).GetChild(j).GetComponent<CardInstanceHolder>().ReturnCard());
            }
        }
        return cc;
    }

    /// <summary>
    /// True when any active holder lacks a defence; an empty table has nothing to take.
    /// </summary>
    public bool CheckTake()
    {
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            if (transform.GetChild(i).childCount != 2)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckPass()
    {
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            if (transform.GetChild(i).childCount != 2)
            {
                return false;
            }
        }
        return true;
    }

    public void DismissCardsOnTalon()
    {
        int counter = 0;
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            Transform holder = transform.GetChild(i);
            for (int j = holder.childCount - 1; j >= 0; j--)
            {
                dismissedCardsHolder.GetComponent<DismissedCardsInitialRotate>().AddCard(holder.GetChild(j));
                if (SoundManager.instance != null)
                {
                    SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DISMISSED, counter * 0.3f);
                }
                counter++;
            }
            holder.gameObject.SetActive(false);
        }
        RefreshTalonOrder();
    }

    public void TransferCardsToDefender(Transform defenderHand)
    {
        int numOfActiveGroups = ReturnNumberOfGroups();
        for (int i = 0; i < numOfActiveGroups; i++)
        {
            Transform holder = transform.GetChild(i);
            for (int j = holder.childCount - 1; j >= 0; j--)
            {
                Transform toMove = holder.GetChild(j);
                if (SoundManager.instance != null)
                {
                    SoundManager.instance.PlaySoundWithDelay(SoundType.CARDS_DEAL_CARD, 0f);
                }
                toMove.parent = defenderHand;
                toMove.GetComponent<BoxCollider>().enabled = true;
                toMove.localScale = Vector3.one;
            }
            holder.gameObject.SetActive(false);
        }
        defenderHand.GetComponent<HandHolder>().FixCards();
        RefreshTalonOrder();
    }

    /// <summary>
    /// Lays the active holders out in a grid as close to square as fits, filled top to bottom and
    /// left to right; the table shrinks as the grid widens.
    /// </summary>
    void RefreshTalonOrder()
    {
        int numOfElements = ReturnNumberOfGroups();
        talonPositions = new Vector3[numOfElements];
        if (numOfElements == 0)
        {
            return;
        }
        int width = Mathf.CeilToInt(Mathf.Sqrt(numOfElements));
        int height = (numOfElements + width - 1) / width;
        int lastRow = numOfElements - (height - 1) * width;

        int help = 0;
        for (int i = 0; i < height; i++)
        {
            int rowCount = (i == height - 1) ? lastRow : width;
            for (int j = 0; j < rowCount; j++)
            {
                float x = (j - (rowCount - 1) / 2f) * distance;
                float y = ((height - 1) / 2f - i) * distanceHeight;
                talonPositions[help] = new Vector3(x, y, 0);
                help++;
            }
        }
        float goToScale = Mathf.Clamp(-0.083333f * width + 1.1666666f, 0.5f, 1f);
        currScale = new Vector3(goToScale, goToScale, 1f);
    }
}

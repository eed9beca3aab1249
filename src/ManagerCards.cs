/*
 * Fills pooled card image slots under several holder objects from Hand data, and toggles the pass
 * and take buttons and a status text. InitialiseHands must run first, because it creates the
 * inactive card objects that PopulateHand later reuses. PopulateHand gives each used slot a face
 * or back sprite, card data and a name, and hides leftover slots. Other code reaches the component
 * through the static instance set in Awake.
 */
using UnityEngine;

public class ManagerCards : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake with no check, so if several of these components wake, the last one wins.
    /// </summary>
    public static ManagerCards instance;

    public GameObject[] cardHolders;
    public SpriteRenderer backSprite;
    public GameObject spritesHolder;

    public GameObject buttonPass;
    public GameObject buttonTake;
    public GameObject oneCardObject;

    Deck mainDeck;
    Hand restOfCards;
    Hand handPlayerOne;
    Hand handPlayerTwo;

    public UnityEngine.UI.Text gameStatusText;

    void Awake()
    {
        instance = this;
    }

    void Start () {
    }

    /// <summary>
    /// Each of the first numberOfHolders entries in cardHolders gets maxCardCount inactive copies
    /// of oneCardObject, so numberOfHolders must not exceed cardHolders.Length, and repeated calls
    /// add more children.
    /// </summary>
    public void InitialiseHands(int numberOfHolders, int maxCardCount)
    {            
        for (int j = 0; j < numberOfHolders; j++)
        {            
            for (int i = 0; i < maxCardCount; i++)
            {
                GameObject nextCard = Instantiate(oneCardObject);
                nextCard.transform.parent = cardHolders[j].transform;
                // Assigning transform.parent keeps world scale, so local scale is reset to one to
                // match the holder's layout.
                nextCard.GetComponent<RectTransform>().localScale = Vector3.one;
                nextCard.SetActive(false);
            }
        }
    }

    /// <summary>
    /// State 0 hides both buttons, 1 shows only pass and 2 shows only take; any other value leaves
    /// them as they are.
    /// </summary>
    public void SetButtons (int state)
    {
        if(state == 0)
        {
            buttonPass.SetActive(false);
            buttonTake.SetActive(false);
        }
        else if(state == 1)
        {
            buttonPass.SetActive(true);
            buttonTake.SetActive(false);
        }
        else if(state == 2)
        {
            buttonPass.SetActive(false);
            buttonTake.SetActive(true);
        }
    }

    public void PopulateHand(int handId, Hand hand)
    {       
        // Loops over the holder's existing children, not over the hand, so cards beyond the child
        // count are never shown.
        for (int i = 0; i < cardHolders[handId].transform.childCount; i++)
        {
            if(i < hand.GetCardCount())
            {
                int currentSuit = hand.GetCard(i).GetSuit();
                int currentValue = hand.GetCard(i).GetValue();
                // Holder 0 shows every card face down, though card data and names are still
                // written below.
                if (handId == 0)
                {
                    cardHolders[handId].transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite = backSprite.sprite;
                }
                else if(handId == 3)
                {
                    // Holder 3 shows only its last card face up and the rest as backs.
                    if (i == hand.GetCardCount() - 1)
                    {
                        // Sprites are grouped per suit under spritesHolder: an ace uses the suit's
                        // first child and any other value uses child value minus one, so a 5 maps
                        // to child 4.
                        if (currentValue == Card.ACE)
                        { //Ace
                            cardHolders[handId].transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite = spritesHolder.transform.GetChild(currentSuit).GetChild(0).GetComponent<SpriteRenderer>().sprite;
                        }
                        else
                        {
                            cardHolders[handId].transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite = spritesHolder.transform.GetChild(currentSuit).GetChild(currentValue - 1).GetComponent<SpriteRenderer>().sprite;
                        }
                    }
                    else
                    {
                        cardHolders[handId].transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite = backSprite.sprite;
                    }
                }
                else
                {
                    if (currentValue == Card.ACE)
                    { //Ace
                        cardHolders[handId].transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite = spritesHolder.transform.GetChild(currentSuit).GetChild(0).GetComponent<SpriteRenderer>().sprite;
                    }
                    else
                    {
                        cardHolders[handId].transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().sprite = spritesHolder.transform.GetChild(currentSuit).GetChild(currentValue - 1).GetComponent<SpriteRenderer>().sprite;
                    }
                }
                if(handId == 1)
                {
                    // Only holder 1 cards become raycast targets, and nothing here turns the flag
                    // off again.
                    cardHolders[handId].transform.GetChild(i).GetComponent<UnityEngine.UI.Image>().raycastTarget = true;
                }

                // Each pooled card must carry UniqueCardInstance, or the next line throws.
                UniqueCardInstance unicardins = cardHolders[handId].transform.GetChild(i).GetComponent<UniqueCardInstance>();
                unicardins.suit = currentSuit;
                unicardins.value = currentValue;

                cardHolders[handId].transform.GetChild(i).name = hand.GetCard(i).toString();
                cardHolders[handId].transform.GetChild(i).gameObject.SetActive(true);
            }
            else
            {
                cardHolders[handId].transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    public void SetGameStatus (string status)
    {
        gameStatusText.text = status;
    }

}

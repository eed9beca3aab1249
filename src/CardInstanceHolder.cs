/*
 * Stores one card's suit and value on a Unity object and shows its selected state through the
 * object's Animator. SetParameters saves the pair and names the object from a Card built from it,
 * and ReturnCard builds a new Card from the same fields. Either field stays -1 until SetParameters
 * is called. Clicks change selection only while inHand is true, and CardClicked flips between
 * SelectCard and DeselectCard.
 */
using UnityEngine;

public class CardInstanceHolder : MonoBehaviour {

    private bool selected=false; //da se zna da li je selected

    private Transform cardFrom3D;
    private bool canRotate;
    private float rotationAmountX;
    private float rotationAmountY;

    [HideInInspector] public int suit = -1;
    [HideInInspector] public int value = -1;

    private bool inHand = true;

    public void SetParameters(int paramSuit, int paramValue)
    {
        suit = paramSuit;
        value = paramValue;

        // Card takes the value first and the suit second, which is the reverse of this method's
        // parameter order.
        Card card = new Card(paramValue, paramSuit);

        transform.name = "CardInstance" + card.toString();
    }

    public void Set3DCard(bool show)
    {
        
    }
    void OnEnable()
    {
    }

    void OnDisable()
    {
    }

    void PositionChange()
    {
    }
    
    void Update()
    {
    }


    public void SetSprite(Sprite sprite)
    {

    }


    public int ReturnSuit()
    {
        return suit;
    }
    public int ReturnValue()
    {
        return value;
    }
    public Card ReturnCard()
    {
        Card card = new Card(value, suit);
        return card;
    }


    public void CardClicked()
    {
        if (!inHand)
            return;

        if (selected)
        {
            DeselectCard();
        }
        else
        {
            SelectCard();
        }


    }
    public void SelectCard()
    {
        Debug.Log("animacija select, promeni");
        selected = true;
        // The card must have a parent. The parent's name decides which Animator flag is set, so
        // cards under HandHolderEnemy use selectedEnemy.
        if(transform.parent.name == "HandHolderEnemy")
            GetComponent<Animator>().SetBool("selectedEnemy", selected);
        else
            GetComponent<Animator>().SetBool("selected", selected);
    }
    public void DeselectCard()
    {
        Debug.Log("animacija deselect, promeni");
        selected = false;
        // Both flags are cleared because deselecting does not check which hand holds the card.
        GetComponent<Animator>().SetBool("selected", selected);
        GetComponent<Animator>().SetBool("selectedEnemy", selected);
    }
    public bool IsSelected()
    {
        return selected;
    }

    public void SetCardState(int state)
    {
        switch (state)
        {
            case 0:
                {
                    break;
                }
            case 1:
                {
                    break;
                }
            case 2:
                {
                    break;
                }
        }
    }

    public void DisableOutline()
    {
        // Hides the first child of the first child. Both children must exist, or GetChild throws.
        transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
    }
}

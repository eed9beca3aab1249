/*
 * Arranges a deck's cards as prebuilt 3D card objects under this transform and shows a count of
 * cards left. Awake stores the component in a static instance. Get3DCard maps a suit and value to
 * an entry in one of four per-suit transform lists. SetStardDeck uses Get3DCard to stack every
 * card except the last, then places the last card turned and set apart.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Initial3DCardHolder : MonoBehaviour
{
    public static Initial3DCardHolder instance;

    public List<Transform> spadesTransforms;
    public List<Transform> heartsTransforms;
    public List<Transform> diamondsTransforms;
    public List<Transform> clubsTransforms;

    public Text cardsLeftText;

    void Awake()
    {
        instance = this;
    }

    public void SetLeftCards(int arg)
    {
        cardsLeftText.text = arg + "";
    }

    public Transform Get3DCard(int suit, int value)
    {
        // Ace goes to index 0 and every other value to value minus one, so each list must follow
        // that order. For example, value 2 gives index 1.
        if(value == Card.ACE)
            value = 0;
        else
            value--;

        if(suit == (int) SUITS.SPADES)
            return spadesTransforms[value];
        else if(suit == (int) SUITS.HEARTS)
            return heartsTransforms[value];
        else if(suit == (int) SUITS.DIAMONDS)
            return diamondsTransforms[value];
        else
            return clubsTransforms[value];
    }

    public void SetStardDeck(Deck main)
    {
        Debug.Log("SetStardDeck");
        int trumpSuit = main.ReturnLastCard().GetSuit();
        int trumpValue = main.ReturnLastCard().GetValue();

        for (int i = 0; i < main.ReturnDeckSize()-1; i++)
        {
            int value = main.ReturnCardOnPosition(i).value;
            int suit = main.ReturnCardOnPosition(i).suit;

            Transform t = Get3DCard(suit, value);
            t.parent = transform;
            t.GetComponent<CardInstanceHolder>().SetParameters(suit, value);
            // Each later card moves slightly in x and y and 0.01 deeper in z. For example, card 10
            // sits at (-0.04, -0.01, 0.1).
            t.localPosition = new Vector3(i * -0.004f, i * -0.001f, i * 0.01f);
            t.localRotation = Quaternion.Euler(0, 0, UnityEngine.Random.Range(-5f, 5f));
            t.GetComponent<BoxCollider>().enabled = false;
        }

        // The last deck position is placed on its own. Its z of (lastCard+3)*0.01 lies past every
        // stacked card.
        int lastCard = main.ReturnDeckSize() - 1;
        int lastCardValue = main.ReturnCardOnPosition(lastCard).value;
        int lastCardSuit = main.ReturnCardOnPosition(lastCard).suit;

        Transform t1 = Get3DCard(lastCardSuit, lastCardValue);
        t1.GetComponent<CardInstanceHolder>().SetParameters(lastCardSuit, lastCardValue);
        t1.localPosition = new Vector3(-0.301f, 0.466f, (lastCard + 3) * 0.01f);
        t1.localRotation = Quaternion.Euler(0, 180, 87);
        t1.GetComponent<BoxCollider>().enabled = false;
    }
}

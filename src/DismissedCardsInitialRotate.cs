/*
 * Flips cards onto a discard pile. AddCard reparents a card to this object and queues it for
 * rotation after a delay. Update spins each queued card around a point 0.12236 to the right of
 * where it stood when it was queued. When its local y angle lands between 90 and 190 degrees, the
 * card is reparented to finalDismissObject and dropped from the list. Removals are collected in
 * deleteList and applied after the loop, because the list cannot change while foreach walks it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CustomListForRotate
{
    public Vector3 initialPosition;
    public Transform cardTrans;

    public CustomListForRotate(Transform t)
    {
        cardTrans = t;
        // This world position is captured when the coroutine queues the card, not when AddCard is
        // called.
        initialPosition = t.position;
    }
}

public class DismissedCardsInitialRotate : MonoBehaviour {

    private float childYRotation=-90f;
    private Vector3[] childPositions;
    private List<CustomListForRotate> cards;
    private List<CustomListForRotate> deleteList;
    public Transform finalDismissObject;
    private float xMove = 0.12236f;
    private float diffTime;

    void Start()
    {
        cards = new List<CustomListForRotate>();
        deleteList = new List<CustomListForRotate>();
    }

    // Update is called once per frame
    void Update ()
    {
        for(int i =0;i< cards.Count;i++)
        {
            Transform t = cards[i].cardTrans;
            Vector3 v = cards[i].initialPosition;
            v.x += xMove;
            // Turns the card at 200 degrees per second around its own up axis.
            t.RotateAround(v, t.up, -Time.deltaTime * 200);
        }
        foreach(CustomListForRotate c in cards)
        {
            if(c.cardTrans.localRotation.eulerAngles.y<190)
            {
                if(c.cardTrans.localRotation.eulerAngles.y > 90)
                {
                    c.cardTrans.parent = finalDismissObject;
                    deleteList.Add(c);
                }
            }
        }
        if(deleteList.Count>0)
        {
            DeleteFromList();
        }
    }

    void DeleteFromList()
    {
        foreach(CustomListForRotate c in deleteList)
        {
            cards.Remove(c);
        }
        deleteList.Clear();
    }

    public void AddCard(Transform t)
    {
        // childCount is read before the card is reparented, so the first card on an empty holder
        // has no delay. For example, three quick calls wait 0, 0.3 and 0.6 seconds while the
        // earlier cards are still children.
        if (transform.childCount == 0)
        {
            diffTime = .0f;
        }
        else
        {
            diffTime += .3f;
        }
        t.parent = transform;
        StartCoroutine(AddToList(t,diffTime));

    }
    IEnumerator AddToList(Transform t, float time)
    {
        yield return new WaitForSeconds(time);
        CustomListForRotate custom = new CustomListForRotate(t);
        cards.Add(custom);
    }
}

/*
 * Lets the player drag a whole hand with the mouse. SetCurrentHandForDraging stores the card
 * transforms, computes a fixed fan offset for each card, clears HandHolder.cardsAreInHand and
 * starts dragging. While dragging, Update moves this object to the mouse on the HUD camera. It
 * then eases each card toward this object's position plus that card's offset, keeping the card's
 * own z. Releasing the left button or calling StopDraging ends the drag.
 */
using System.Collections.Generic;
using UnityEngine;

public class DragingHandHolder : MonoBehaviour {

    public Transform centerPoint;
    public Camera HudCamera;
    public float maxAngle = 27; // max angle of all cards spread
    public float radius = 10;
    public float verticalFix = -0.2f;
    private bool draging;
    private Vector3 startPosition;
    private Vector3 [] cardPositions;
    private List<Transform> currentCards;


    void Start()
    {
        
	}

    public void StopDraging()
    {
        draging = false;
    }

    void Update()
    {
        if(Input.GetMouseButtonUp(0))
        {
            draging = false;
        }
        if(draging)
        {
            Vector3 point = Input.mousePosition;
            // Places the point 10 units from the camera. The start position in
            // SetCurrentHandForDraging uses the mouse position's own z instead.
            point.z = 10;
            transform.position = HudCamera.ScreenToWorldPoint(point);
            for (int i = 0;i < currentCards.Count; i++)
            {
                Vector3 newV = transform.position + cardPositions[i];

                Vector3 goalPosition = new Vector3(newV.x,newV.y,currentCards[i].position.z);
                currentCards[i].position = Vector3.Lerp(currentCards[i].position, goalPosition, 0.2f);
            }
        }
    }
    public void SetCurrentHandForDraging(List<Transform> cards)
    {
        currentCards = cards;
        int numberOfCalculations = cards.Count;
        
        startPosition = HudCamera.ScreenToWorldPoint(Input.mousePosition);
        transform.position = startPosition;
        CalculatePositions(numberOfCalculations);
        HandHolder.cardsAreInHand = false;
        draging = true;
    }

    void CalculatePositions(int numberOfCalculations)
    {
        cardPositions = new Vector3[numberOfCalculations];
        for (int i = 0; i < numberOfCalculations; i++)
        {
            // Integer division centres the fan. With 5 cards and maxAngle 27, i - 2 runs from -2
            // to 2, giving angles from 79.2 to 100.8 degrees in steps of 5.4. An angle of 90 puts
            // the card straight above centerPoint.
            float angle = (((i - numberOfCalculations / 2))) * (maxAngle / numberOfCalculations) + 90f;
            angle = Mathf.Deg2Rad * angle;
            float x = radius * Mathf.Cos(angle);
            float y = radius * Mathf.Sin(angle);
            // Offsets are relative to centerPoint's local position. The z value steps by 0.02 per
            // card, but Update keeps each card's current z instead.
            cardPositions[i] = new Vector3(x+centerPoint.localPosition.x, y+centerPoint.localPosition.y+verticalFix, i*0.02f);
        }
    }
}

/*
 * Eases every child of this object toward a random scattered pose, so the discard pile looks
 * loosely stacked. Start draws 56 random offsets and tilts once. Update then moves child i toward
 * slot i on every frame, so the pile supports at most 56 children.
 */
using UnityEngine;

public class DismissedCards : MonoBehaviour {
    
    private Vector3[] childPositions;
    private float[] childZRotations;
    private float defaultScale = 2.7f;
    void Start () {
        childPositions = new Vector3[56]; // 2 * 28
        childZRotations = new float[56];
        for (int i = 0;i < childPositions.Length;i++)
        {
            childPositions[i].x = Random.Range(-0.018f, 0.175f);
            childPositions[i].y = Random.Range(-0.45f, 0f);
            // Each slot gets a lower z than the one before it, so slot 10 sits at -0.2.
            childPositions[i].z = i * -0.02f;
            childZRotations[i] = Random.Range(-20f, 20f);
        }
	}

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).localPosition = Vector3.Lerp(transform.GetChild(i).localPosition, childPositions[i], 0.1f);
            transform.GetChild(i).localRotation = Quaternion.Lerp(transform.GetChild(i).localRotation, Quaternion.Euler(new Vector3(0, -359, childZRotations[i])), 0.2f);
            
            // Scale changes only while it is more than 0.01 away from 2.7, and it moves at 10
            // units per second.
            if (Mathf.Abs(transform.GetChild(i).localScale.x - defaultScale) > 0.01f)
            {
                transform.GetChild(i).localScale = Vector3.MoveTowards(transform.GetChild(i).localScale,new Vector3(defaultScale,defaultScale,defaultScale),Time.deltaTime*10);
            }
        }
	}
}

/*
 * Runs a chasing-light effect over this object's children. Every timeStep seconds a pointer moves
 * one child, backwards when reverse is set, and wraps at the ends. The child at the pointer and
 * its two neighbours are shown, and all other children are hidden.
 */
using UnityEngine;

public class SecondHouseDots : MonoBehaviour
{
    public bool reverse;

    public float timeStep = 0.2f;
    private float time;

    private int activeChild;

    void OnEnable()
    {
        // The pointer is reset here, but the first step moves it before anything is shown, so the
        // first centre is child 1, or childCount - 2 in reverse.
        if (reverse)
            activeChild = this.transform.childCount - 1;
        else
            activeChild = 0;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;

        if (time > timeStep)
        {
            // Resetting to zero drops the overshoot, so each step takes at least timeStep, usually
            // a frame more.
            time = 0;
            MakeStep();
        }
    }

    void MakeStep()
    {
        if (reverse)
        {
            activeChild--;

            if (activeChild < 0)
            {
                activeChild = this.transform.childCount - 1;
            }
        }
        else
        {
            activeChild++;

            if (activeChild > this.transform.childCount - 1)
            {
                activeChild = 0;
            }

        }

        EnableChildren();
    }

    void EnableChildren()
    {
        // At either end the missing neighbour wraps to the opposite end. Example with 5 children:
        // pointer 0 shows 0, 1 and 4; pointer 4 shows 0, 3 and 4; pointer 2 shows 1, 2 and 3.
        if (activeChild == 0)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                if (i == 0 || i == 1 || i == this.transform.childCount - 1)
                    this.transform.GetChild(i).gameObject.SetActive(true);
                else
                    this.transform.GetChild(i).gameObject.SetActive(false);
            }

            return;
        }

        if (activeChild == this.transform.childCount - 1)
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                if (i == 0 || i == this.transform.childCount - 2 || i == this.transform.childCount - 1)
                    this.transform.GetChild(i).gameObject.SetActive(true);
                else
                    this.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                if (i == activeChild || i == (activeChild - 1) || i == (activeChild + 1))
                    this.transform.GetChild(i).gameObject.SetActive(true);
                else
                    this.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
}

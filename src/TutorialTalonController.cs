/*
 * Lays out this object's active child groups as a centred grid of card piles and moves cards out
 * of them. RefreshTalonOrder counts the active groups, picks a column count, fills talonPositions
 * row by row and sets a target scale. Update then eases each group and the whole object toward
 * those targets every frame. The dismiss and transfer methods empty the active groups into the
 * dismissed pile or a hand and deactivate them.
 */
using UnityEngine;

public class TutorialTalonController : MonoBehaviour
{
    /// <summary>
    /// Awake sets this without checking for another instance, so the last instance to wake wins.
    /// </summary>
    public static TutorialTalonController instance;
    /// <summary>
    /// Target local positions, indexed like the children. The array starts null, so
    /// RefreshTalonOrder must fill it before Update reaches an active child.
    /// </summary>
    Vector3[] talonPositions;
    public Transform dismissedCardsHolder;
    public Transform playerHandHolder;
    public Transform enemyHandHolder;
    float goToScale = 1;
    /// <summary>
    /// The target scale chosen by SetScale; Update lerps localScale toward it.
    /// </summary>
    Vector3 currScale = new Vector3(1, 1, 1);
    public float distanceHeight = 1.5f;
    public float distance = 1f;
    void Awake()
    {
        instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {

    }

    private void Update()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                // Each frame closes 20% of the remaining gap, so groups ease into place instead of
                // jumping.
                transform.GetChild(i).localPosition = Vector3.Lerp(transform.GetChild(i).localPosition, talonPositions[i], 0.2f);
            }

        }

        transform.localScale = Vector3.Lerp(transform.localScale, currScale, 0.2f);

    }

    /// <summary>
    /// Inactive children take no grid slot, so only children active in the hierarchy are counted.
    /// </summary>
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
    public void RefreshTalonOrder()
    {

        int numOfHolders = ReturnNumberOfGroups();

        // Reallocated on every call so its length matches the active count. With no active groups
        // the empty array is kept and layout stops here.
        talonPositions = new Vector3[numOfHolders];

        if (numOfHolders == 0)
        {
            return;
        }

        float sqrt = Mathf.Sqrt(numOfHolders);


        Debug.Log("sqrt: " + sqrt);



        int currWidth = 1;
        int currHeight = 1;
        int lastColon = 0;

        // Finds the smallest integer not below the square root, which becomes the column count.
        // For 5 groups the root is about 2.24, so the loop stops at 3.
        for (int i = 1; i <= numOfHolders; i++)
        {

            float sqrtI = Mathf.Sqrt(i);

            if (sqrt <= i)
            {
                Debug.Log("nasao " + i);

                currWidth = i;

                break;
            }



        }

        // The number of cards left for a partial last row. For 5 groups, 5 % 3 = 2, so the height
        // becomes 5 / 3 + 1 = 2. When the count divides evenly, the last row is full.
        lastColon = numOfHolders % currWidth;


        if (lastColon == 0)
        {
            lastColon = currWidth;
            currHeight = numOfHolders / currWidth;
            if (currHeight == 0)
            {
                currHeight = 1;
            }
        }
        else
        {
            currHeight = numOfHolders / currWidth + 1;
        }


        Debug.Log("Sirina: " + currWidth + " visina: " + currHeight);

        float[] posH, posW;


        int iterator = 0;



        posH = CalculatePositionsHeight(currHeight);
        // Rows fill top to bottom and left to right; only the last row may be shorter, and it is
        // centred on its own count. For 5 groups with default spacing, the rows sit at y 0.75 and
        // -0.75, with x at -1, 0, 1 and then -0.5, 0.5.
        for (int i = 0; i < currHeight; i++)
        {

            if (i == currHeight - 1)
            {
                posW = CalculatePositionsWidth(lastColon);
            }
            else
                posW = CalculatePositionsWidth(currWidth);

            for (int j = 0; j < posW.Length; j++)
            {
                talonPositions[iterator] = new Vector3(posW[j], posH[i], 0);
                iterator++;
            }

        }

        SetScale(currWidth);
    }


    private void SetScale(int currWidth)
    {
        // Shrinks linearly as columns grow: 3 columns give about 0.917, and 2 columns give 1.0.
        // From 8 columns on, the clamp holds the scale at 0.5.
        goToScale = -0.083333f * currWidth + 1.1666666f;
        goToScale = Mathf.Clamp(goToScale, 0.5f, 1);
        currScale = new Vector3(goToScale, goToScale, 1);
    }

    /// <summary>
    /// Returns y offsets, top row first, centred on zero and spaced by distanceHeight. It needs at
    /// least one row, or offsets[0] throws. With 3 rows and spacing 1.5 the offsets are 1.5, 0,
    /// -1.5; with 2 rows they are 0.75, -0.75.
    /// </summary>
    private float[] CalculatePositionsHeight(int numOfColons)
    {
        float[] offsets = new float[numOfColons];
        bool even;
        float initialCoor = 0;

        if (numOfColons % 2 == 0)
        {
            even = true;
            initialCoor = distanceHeight / 2 + (distanceHeight * numOfColons / 2 - distanceHeight);
        }
        else
        {
            even = false;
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

    /// <summary>
    /// The same idea for x, running left to right from a negative start so the row is centred on
    /// zero. With 4 columns and spacing 1 the offsets are -1.5, -0.5, 0.5, 1.5.
    /// </summary>
    private float[] CalculatePositionsWidth(int numOfColons)
    {
        float[] offsets = new float[numOfColons];
        bool even;
        float initialCoor = 0;

        if (numOfColons % 2 == 0)
        {
            even = true;
            initialCoor = -1f * (distance / 2) + -1f * (distance * numOfColons / 2 - distance);
        }
        else
        {
            even = false;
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

    /// <summary>
    /// Hands cards from active groups to DismissedCardsInitialRotate.AddCard in two passes and
    /// deactivates those groups. It ends by deactivating the first two children, which must exist
    /// or GetChild throws.
    /// </summary>
    public void DismissCardsOnTalon()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                // This first pass stops at index 1 of each group; the second pass below walks
                // every index down to 0.
                for (int j = transform.GetChild(i).childCount - 1; j >= 1; j--)
                {
                    Transform currTransform = transform.GetChild(i).GetChild(j);
                    dismissedCardsHolder.GetComponent<DismissedCardsInitialRotate>().AddCard(currTransform);
                }
            }
        }




        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                for (int j = transform.GetChild(i).childCount - 1; j >= 0; j--)
                {
                    Transform currTransform = transform.GetChild(i).GetChild(j);
                    dismissedCardsHolder.GetComponent<DismissedCardsInitialRotate>().AddCard(currTransform);
                }
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);

    }

    public void TransferAllCardsToPlayer()
    {

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                // Walks backward because reparenting removes the card from the group and shifts
                // the indices of the later children.
                for (int j = transform.GetChild(i).childCount - 1; j >= 0; j--)
                {
                    Transform currTransform = transform.GetChild(i).GetChild(j);
                    currTransform.parent = playerHandHolder;
                    // Each moved card gets its collider back and unit scale. FixCards is called
                    // once, after all groups are emptied.
                    currTransform.GetComponent<BoxCollider>().enabled = true;
                    currTransform.localScale = Vector3.one;
                }
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        playerHandHolder.GetComponent<HandHolder>().FixCards();
    }

    /// <summary>
    /// Works like TransferAllCardsToPlayer, but the cards go to enemyHandHolder.
    /// </summary>
    public void TransferAllCardsToEmma()
    {

        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).gameObject.activeInHierarchy)
            {
                for (int j = transform.GetChild(i).childCount - 1; j >= 0; j--)
                {
                    Transform currTransform = transform.GetChild(i).GetChild(j);
                    currTransform.parent = enemyHandHolder;
                    currTransform.GetComponent<BoxCollider>().enabled = true;
                    currTransform.localScale = Vector3.one;
                }
                transform.GetChild(i).gameObject.SetActive(false);
            }
        }
        enemyHandHolder.GetComponent<HandHolder>().FixCards();
    }
}

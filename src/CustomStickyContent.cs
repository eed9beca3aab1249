/*
 * Lays out a scrolling list of grouped rows and keeps group headers pinned at a top line while the
 * list settles after a drag. Start stacks every header and child row downward from startingHeight
 * and sizes the content to fit. Releasing the mouse opens a 0.7 second window in which OnGUI calls
 * OnPreRenderFunc, which glues or releases headers and positions or hides the player row.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class StickyGroup
{
    public bool isDown = true;

    public Vector2 headerStartPosition;
    public bool isGlued;

    public RectTransform headerObject;
    public List<RectTransform> children;
    float heightOfElements = 84f;

    public void ResetHeader(){
        headerObject.anchoredPosition = headerStartPosition;
    }

    public bool AreAllChildrenAboveParent(){
        bool areAbove = true;
        for (int i = 0; i < children.Count; i++){
            if (children[i].position.y <= headerObject.position.y){
                areAbove = false;
            }
        }
        return areAbove;
    }

    /// <summary>
    /// Tests only the first child, so children must hold at least one element or the index throws;
    /// it returns false once that child's world y reaches the header's plus heightOfElements.
    /// </summary>
    public bool AreAllChildrenBellowParent()
    {
        bool areBellow = true;
        if (children[0].position.y >= headerObject.position.y + heightOfElements)
        {
            areBellow = false;
        }
        return areBellow;
    }

    /// <summary>
    /// Called from SetInitialState after the children are placed, so the world-space gap reflects
    /// their final spacing; with fewer than two children the default 84 stays.
    /// </summary>
    public void SetHeight(){
        if (children.Count > 1){
        heightOfElements = children[1].position.y - children[0].position.y;
        }
    }
}

public class CustomStickyContent : MonoBehaviour {


    public StickyGroup[] groups;

    public Transform upperBorderObject;
    public float upperBorder = 2.4f;
    [HideInInspector]
    public bool isPlayerFixed = true;

    RectTransform myRectTransform;
    public RectTransform playerItem;
    RectTransform followItem;
    public void SetPlayerToFollow(RectTransform trans){
        followItem = trans;
    }

    [HideInInspector]
    public bool isPlayerAlreadySeen;
    Vector3 playerInitialPosition;
    bool checkMore;
    /// <summary>
    /// World position of the first header after layout; every refresh restores it so the first
    /// group never moves.
    /// </summary>
    Vector3 firstHeaderPosition;

    public float heightOfElements = 100f;
    public float startingHeight = 1600f;

    public bool enableRefresh;

    /// <summary>
    /// myRectTransform and playerInitialPosition must be set before SetInitialState, which resizes
    /// the content and logs that position.
    /// </summary>
    void Start () {
        objectsEnabled = new bool[listItems.Length];
        myRectTransform = GetComponent<RectTransform>();
        playerInitialPosition = playerItem.transform.position;
        SetInitialState();
        upperBorder = upperBorderObject.position.y;
	}

    public Transform[] listItems;
    bool[] objectsEnabled;

    private void OnEnable()
    {
    }

    void SetInitialState(){
        int currentIndex = 0;
        for (int i = 0; i < groups.Length;i++){
            // Each header or child takes the next row at startingHeight - row * heightOfElements:
            // with the defaults, group 0's header sits at 1600, its two children at 1500 and 1400,
            // group 1's header at 1300.
            groups[i].headerObject.anchoredPosition = new Vector2(0f, startingHeight - currentIndex * heightOfElements);
            groups[i].headerStartPosition = groups[i].headerObject.anchoredPosition;
            currentIndex++;
            for (int j = 0; j < groups[i].children.Count;j++){
                groups[i].children[j].anchoredPosition = new Vector2(-9.11f, startingHeight - currentIndex * heightOfElements);
                currentIndex++;
            }
            groups[i].SetHeight();
        }
        firstHeaderPosition = groups[0].headerObject.position;
        myRectTransform.sizeDelta = new Vector2(myRectTransform.sizeDelta.x, currentIndex * heightOfElements);
        Debug.Log("pozicija igraca: " + playerInitialPosition);
    }


    private void Update()
    {
        // Pressing clears the window so no refresh runs while the button is held; releasing starts
        // a fresh 0.7 second window.
        if (Input.GetMouseButtonDown(0)){
            checkMore = false;
            StopCoroutine("CheckMoreAfterDrag");
        }
        if (Input.GetMouseButtonUp(0)){
            StartCoroutine("CheckMoreAfterDrag");
        }
    }

    IEnumerator CheckMoreAfterDrag(){
        checkMore = true;
        yield return new WaitForSeconds(0.7f);
        checkMore = false;
    }

    void OnGUI()
    {
        if (checkMore)
        {
            OnPreRenderFunc();
        }
    }
    public void OnPreRenderFunc()
    {
        if (!enableRefresh){
            return;
        }

        // Starts at 1 because group 0 is restored separately below. A glued header is released and
        // reset once the below test passes; an unglued header whose world y rises above
        // upperBorder becomes glued and is pinned at that height.
        for (int i = 1; i < groups.Length; i++){
            bool addPosition = false;
            if (groups[i].isGlued){
                addPosition = true;
                if (groups[i].AreAllChildrenBellowParent()){
                    groups[i].isGlued = false;
                    addPosition = false;
                    groups[i].ResetHeader();
                }
            }
            if (!groups[i].isGlued){
                if (groups[i].headerObject.position.y > upperBorder){
                    groups[i].isGlued = true;
                    addPosition = true;
                }
            }
            if (addPosition){
                Vector3 prevPos = groups[i].headerObject.position;
                groups[i].headerObject.position = new Vector3(prevPos.x, upperBorder, prevPos.z);
            }
            else{
                groups[i].ResetHeader();
            }
        }
        groups[0].headerObject.position = firstHeaderPosition;

        if (!isPlayerAlreadySeen){
            SetPlayerItem();
        }
    }

    /// <summary>
    /// Shows items whose world y lies between -4 and 3.3 and hides the rest; since the flags start
    /// false, an active item outside that band stays active until it has entered it once.
    /// </summary>
    void EnableVisibleItems(){
        
        for (int i = 0; i < listItems.Length;i++){
            if (objectsEnabled[i]){
                if (listItems[i].position.y > 3.3f || listItems[i].position.y < -4f){
                    objectsEnabled[i] = false;
                    listItems[i].gameObject.SetActive(false);
                }
            }
            else{
                if (listItems[i].position.y <= 3.3f && listItems[i].position.y >= -4f){
                    objectsEnabled[i] = true;
                    listItems[i].gameObject.SetActive(true);
                }
            }
        }
    }

    void SetPlayerItem(){

        // Fixed mode pins the player row at its starting position; otherwise followItem must be
        // set, and the row hides while that item is above the starting height and is shown and
        // pinned once it is at or below it.
        if (isPlayerFixed){
            playerItem.transform.position = playerInitialPosition;
            return;
        }
        
        if (followItem.transform.position.y > playerInitialPosition.y){
            if (playerItem.gameObject.activeInHierarchy){
                playerItem.gameObject.SetActive(false);
            }
        }
        else{
           
            if (!(playerItem.gameObject.activeInHierarchy)){
                playerItem.gameObject.SetActive(true); 
            }
            playerItem.transform.position = playerInitialPosition;
        }
    }

}

/*
 * Scrolls the room-selection strip between eight fixed normalized horizontal positions, one per
 * room. Once started, it works out which rooms are closed and which room the coin balance suits
 * best. It then either runs a one-time intro pan, remembered in player prefs, or jumps straight to
 * that room, and refreshes the room effects. Afterwards, a finished drag waits half a second and
 * then glides to the nearest room; Update does all gliding toward closestHouseIndex while
 * moveToClosest is set. The room effect scripts read the static minimumActiveRoom and
 * animationIsPlaying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanCameraController : MonoBehaviour
{

    public ScrollRect myScrollRect;

    /// <summary>
    /// Target values for horizontalNormalizedPosition; the array index is the room index, so index
    /// 7 is the far end where the intro pan starts.
    /// </summary>
    private float[] horizontalPositions = { 0.0f, 0.137f, 0.273f, 0.408f, 0.545f, 0.678f,0.814f,0.974f };

    /// <summary>
    /// True only until half a second after the first enable; later enables re-check rooms and glide
    /// back to the target.
    /// </summary>
    private bool firstEntry=true;

    private bool moveToClosest = false;

    private int closestHouseIndex;

    public static int minimumActiveRoom = 0;
    private int optimumActiveRoom = 0;
    private bool movingAllowed = false;
    private float lerpSpeed;   
    private float timeOfChange;

    private bool isInspecting = false;

    public RoomSettingsSO[] roomsSettings;

    /// <summary>
    /// Starts true and stays true until room setup skips the intro or the intro pan ends; effect
    /// scripts mute their sound while it is true.
    /// </summary>
    public static bool animationIsPlaying=true;

    public GameObject scrollBlocker;

    public ToogleEffectsObject[] effectsObjects;
    
    private void Start()
    {       
        Invoke("CheckLockedRooms", 0.01f);
    }

    private void OnEnable()
    {
        Debug.Log("pan OnEnable");
        if (GameObject.Find("GamesPlayedBonusController") != null)
        {
            GameObject.Find("GamesPlayedBonusController").SendMessage("SetPositionOfBonus");
        }


        if (firstEntry == true)
        {
            Invoke("SetFirstEntry", 0.5f);
            Debug.Log("pan OnEnable1");
        }
        else
        {
            Debug.Log("pan OnEnable2");
            Debug.Log("closestHouseIndex: " + closestHouseIndex);

            // Recomputes room state and, since the intro key is already stored by then, jumps to
            // the best room for the current coins; the glide flag settles any remaining offset.
            CheckLockedRooms();

           
            moveToClosest = true;            
        }
    }

    void SetFirstEntry()
    {
        firstEntry = false;
    }

    private bool isAnimationActive = false;
    
    void Update()
    {
        if(moveToClosest==true)
        {
            if (Mathf.Abs(myScrollRect.horizontalNormalizedPosition- horizontalPositions[closestHouseIndex])>0.001)
            {
                if (isAnimationActive == true)
                {
                    // Intro pan moves at a constant quarter of the strip per second, so the full
                    // sweep from 0.974 to 0 takes about 3.9 seconds, inside the five seconds the
                    // intro allows.
                    myScrollRect.horizontalNormalizedPosition = Mathf.MoveTowards(myScrollRect.horizontalNormalizedPosition,horizontalPositions[closestHouseIndex], Time.deltaTime/4f);
                }
                else
                {
                    // Normal snap covers twice deltaTime of the remaining gap each frame, about
                    // 3.3% per frame at 60 fps, so motion eases out until the 0.001 threshold ends
                    // it.
                    myScrollRect.horizontalNormalizedPosition = Mathf.Lerp(myScrollRect.horizontalNormalizedPosition, horizontalPositions[closestHouseIndex], Time.deltaTime * 2);
                }
                
            }
            else
            {
                moveToClosest = false;
            }
            
           

        }
    }

    public void DragStarted()
    {
        // Drags are ignored until room setup or the intro pan enables moving.
        if (movingAllowed == false)
        {
            return;
        }
          StopCoroutine("MoveToClosestWhenDragEnded");
          moveToClosest = false;      
    }

    public void DragEnded()
    {
        if (movingAllowed == false)
        {
            return;
        }
        
        StopCoroutine("MoveToClosestWhenDragEnded");
        moveToClosest = false;        
        // Stopping first means only the latest drag end schedules a snap.
        StartCoroutine("MoveToClosestWhenDragEnded");      

    }

    public void OnValueChanged()
    {
        timeOfChange = Time.realtimeSinceStartup;
        
    }
    
    IEnumerator MoveToClosestWhenDragEnded()
    {
        Debug.Log("MoveToClosestWhenDragEnded");
        // The nearest room is measured half a second after release, so any motion the scroll rect
        // still has in that time counts toward the choice.
        yield return new WaitForSeconds(0.5f);

        closestHouseIndex = FindClosestHouse();
        Debug.Log("closestHouseIndex: " + closestHouseIndex);
        lerpSpeed = Time.deltaTime * 2;

        moveToClosest = true;
    }


    /// <summary>
    /// Vraća index prostorije koja je najbliža fokusu kamere
    /// </summary>
    /// <returns>Index prostorije</returns>
    int FindClosestHouse()
    {
        // Linear scan with a strict less-than, so a tie keeps the lower room index. Example: at
        // 0.2 the gaps for rooms 0 to 2 are 0.2, 0.063 and 0.073, giving room 1.
        int index = 0;
        float difference = Mathf.Abs(myScrollRect.horizontalNormalizedPosition - horizontalPositions[0]);

        for (int i = 0; i < horizontalPositions.Length; i++)
        {
            float currDifference = Mathf.Abs(myScrollRect.horizontalNormalizedPosition - horizontalPositions[i]);
            if (currDifference < difference)
            {
                difference = currDifference;
                index = i;
            }
        }

        return index;
    }

    public void GoToRoom(int index)
    {
        // Only changes the target; the strip moves there the next time moveToClosest is set.
        closestHouseIndex = index;
    }

    public void GoToRoomInstantly(int index)
    {
        closestHouseIndex = index;

        myScrollRect.horizontalNormalizedPosition = horizontalPositions[closestHouseIndex];
    }

    void CheckLockedRooms()
  {
        // minimumActiveRoom becomes one past the highest locked room among the first five; with
        // rooms 0 and 2 locked it is 3, so rooms 0 to 2 count as closed.
        minimumActiveRoom = 0;
        optimumActiveRoom = 0;
        for (int i = 0; i < 5; i++)
        {
            if (roomsSettings[i].isLocked==true)
            {
                minimumActiveRoom = (i + 1);
            }
        }

        // optimumActiveRoom is the highest of the first seven rooms whose coin entry is below the
        // current balance, or 0 if none is.
        for (int i = 0; i < 7; i++)
        {
            if (roomsSettings[i].GetCoinsEnter() < Constants.currentCoinsAmount)
            {
                optimumActiveRoom = i;
            }
        }

        if (Constants.appLaunchedFromFreePass == true)
        {
            // Clearing the flag here makes the jump to the last room happen only for the launch
            // that set it.
            Constants.appLaunchedFromFreePass = false;
            Debug.Log("pokrenuto preko notifikacije free pass");

            optimumActiveRoom = 7;
        }

        

        Debug.Log("minimumActiveRoom:" + minimumActiveRoom);
        Debug.Log("optimumActiveRoom:" + optimumActiveRoom);

        if (PlayerPrefs.HasKey("CameraRoomAnimationShown") == false)
        {
            Debug.Log("Nikad nije pustio animaciju");
            
            // Any stored value marks the intro as shown; only the key's presence is checked.
            PlayerPrefs.SetString("CameraRoomAnimationShown", "aaa");

            StartCoroutine("ShowRoomsAnimation");
            HideSplash();
        }
        else
        {
            animationIsPlaying = false;
            Debug.Log("pustio je animaciju pre");
            // Skipping the intro: unblock scrolling, allow drags and place the strip directly on
            // the best room.
            scrollBlocker.SetActive(false);
            movingAllowed = true;
            myScrollRect.horizontalNormalizedPosition = horizontalPositions[optimumActiveRoom];
            closestHouseIndex = optimumActiveRoom;


            Invoke("HideSplash", 0.1f);
        }
        
        // Only the first six effect objects are refreshed, and the loops above need roomsSettings
        // to hold at least seven entries.
        for (int i = 0; i < 6; i++)
        {
            effectsObjects[i].CheckAndDisableEffectsForRoom();
        }

    }

    void HideSplash()
    {
        MainSceneFlowControll.instance.HideForwardSplash();
    }

    /// <summary>
    /// Check and update marks for locked rooms, to optimize performances 
    /// </summary>
    public void CheckLockedRoomsOnly()
    {
        // Same closed-room rule as CheckLockedRooms, without moving the strip or touching
        // optimumActiveRoom.
        minimumActiveRoom = 0;
        for (int i = 0; i < 5; i++)
        {
            if (roomsSettings[i].isLocked == true)
            {
                minimumActiveRoom = (i + 1);
            }
        }
        for (int i = 0; i < 6; i++)
        {
            effectsObjects[i].CheckAndDisableEffectsForRoom();
        }
    }

    IEnumerator ShowRoomsAnimation()
    {
        // Targets room 0 while the strip starts at the last position, so the pan sweeps across
        // every room.
        closestHouseIndex = 0;

        isAnimationActive = true;

        myScrollRect.horizontalNormalizedPosition = horizontalPositions[7];

        yield return new WaitForSeconds(1.1f);

        moveToClosest = true;

        yield return new WaitForSeconds(1.0f);

        // Drags become possible one second into the pan, and a drag start cancels the pan's glide.
        movingAllowed = true;

        yield return new WaitForSeconds(4.0f);

        isAnimationActive = false;

        // About six seconds after the intro starts, the rules dialog appears and the strip is
        // unblocked.
        MainSceneFlowControll.instance.ShowKnowTheRulesDialog();

        scrollBlocker.SetActive(false);
        animationIsPlaying = false;

    }

}

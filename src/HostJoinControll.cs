/*
 * Drives UNET matchmaking for a two-player room. When enabled, it starts the matchmaker, a
 * coroutine that keeps trying to create a match, and a once-per-second countdown shown in
 * timerText. Hosting creates an advertised match named roomID plus a random suffix. Joining polls
 * the match list and joins the first one-player match whose name contains roomID. Create and join
 * callbacks pass their results to the NetworkManager, set gameCanStart and stop the creation
 * coroutine by name. StartBot instead picks a fake opponent and loads its avatar, and
 * ExitMultiplayerGame shuts down the host or client and leaves the match.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.UI;

public class HostJoinControll : MonoBehaviour
{

    /// <summary>
    /// Static reference assigned in Awake; if several instances wake, the last one is kept.
    /// </summary>
    public static HostJoinControll instance;
    public WheelSpinnerAndStopper wheelSpinnerAndStopper;

    private string roomName;
    private NetworkManager networkManager;
    public Text timerText;
    private uint roomSize = 2;

    List<string> roomList = new List<string>();

    private bool matchCreated;
    /// <summary>
    /// Result of this device's own CreateMatch call; ExitMultiplayerGame uses a non-null value to
    /// choose DestroyMatch over DropConnection.
    /// </summary>
    private MatchInfo myMatchInfo;

    [SerializeField]
    private Text status;

    /// <summary>
    /// Set once a match is joined or started; StartMatchMaking checks it after each 3-second wait
    /// to end its loop.
    /// </summary>
    private bool gameCanStart = false;

    /// <summary>
    /// Gates RefreshRoomList: list polling continues only while this is true, and a successful pick
    /// in OnMatchList clears it.
    /// </summary>
    private bool joinActive;
    private bool createActive;
    
    /// <summary>
    /// Room prefix; OnEnable overwrites it from PreGameplayDialog.roomToOpen, e.g. 3 gives "room3".
    /// </summary>
    public string roomID = "room0";
    /// <summary>
    /// Countdown seconds; TimerTick lowers it by one per second, so 16 shows 00:15 after the first
    /// tick.
    /// </summary>
    private int timerValue = 16;

    public FakePeopleSO fakePeople;
    public GameObject helperKeys;
    private void OnEnable()
    {
        roomID = "room" + PreGameplayDialog.roomToOpen;
        networkManager = GetComponent<NetworkManager>();

        // The matchmaker must exist before CreateRoom or RefreshRoomList call into
        // networkManager.matchMaker.
        if (networkManager.matchMaker == null)
        {
            networkManager.StartMatchMaker();
        }
        // Started by string name so that the StopCoroutine("StartMatchMaking") calls elsewhere can
        // stop it, since stopping by name only reaches coroutines started by name.
        StartCoroutine("StartMatchMaking");
        InvokeRepeating("TimerTick", 1f, 1f);
    }     


    private void Awake()
    {
        instance = this;

    }
    #region Private Methods

    public void SetRoomName(string _name)
    {
        // Full name is roomID followed by the suffix, e.g. "room3" + "id4521" gives "room3id4521",
        // which OnMatchList on another device finds with Contains(roomID).
        roomName = roomID + _name;
    }

    public void CreateRoom()
    {
        // No-op until SetRoomName has run, so the StartMatchMaking loop creates nothing before a
        // name exists.
        if (roomName != "" && roomName != null)
        {
            status.text = "Creating Room";
            Debug.Log("Creating Room: " + roomName + " with room for " + roomSize + " players.");
            // Advertised match with no password, empty client addresses, elo score 0 and request
            // domain 0; OnMatchCreate receives the result.
            networkManager.matchMaker.CreateMatch(roomName, roomSize, true, "", "", "", 0, 0, OnMatchCreate);

        }
    }

    public void OnMatchCreate(bool success, string extendedInfo, MatchInfo matchInfo)
    {
        // Stored before the success check; later code treats any non-null value as this device's
        // own match.
        myMatchInfo = matchInfo;

        // On success the base NetworkManager starts the host from this match info, so the server
        // is active when the error handler is registered below.
        networkManager.OnMatchCreate(success, extendedInfo, matchInfo);
        if (success)
        {
            PlayerCreatedMatch(matchInfo.networkId.ToString());
            NetworkServer.RegisterHandler(MsgType.Error, ServerErrorHandler);
        }
    }

    void ServerErrorHandler(NetworkMessage msg)
    {
        Debug.LogError("ServerErrorHandler: OnError: " + msg);
        // Reads the error payload so its code can be logged as a NetworkError value.
        var errorMessage = msg.ReadMessage<NetworkSystem.ErrorMessage>();
        Debug.LogError("ServerErrorHandler Failed to connect: " + (NetworkError)errorMessage.errorCode);
    }

    public void HideMatchFromOthers()
    {
        if (myMatchInfo != null)
        {
            // Unlists the match (isListed false) so other devices' ListMatches stop returning it;
            // OnChangeGameAttributes logs the outcome.
            networkManager.matchMaker.SetMatchAttributes(myMatchInfo.networkId, false, 0, OnChangeGameAttributes);
        }
    }
    void OnPlayerReadyMessage(NetworkMessage netMsg)
    {
        status.text = "OnPlayerReadyMessage";
        Debug.Log("OnPlayerReadyMessage");
        GuestJoinedMatch();
    }
    public void RefreshRoomList()
    {
        // OnMatchList calls back into this method, so this check is what ends the polling loop
        // once joinActive is cleared.
        if (!joinActive)
            return;

        // Each response rebuilds roomList from scratch, so the empty check in OnMatchList reflects
        // only the latest page.
        ClearRoomList();
        if (networkManager.matchMaker == null)
        {
            networkManager.StartMatchMaker();
        }
        // First page of up to 20 matches, no name filter, private matches filtered out.
        networkManager.matchMaker.ListMatches(0, 20, "", true, 0, 0, OnMatchList);

        status.text = "Loading...";

    }

    public void OnMatchList(bool success, string extendedInfo, List<MatchInfoSnapshot> matchList)
    {
        status.text = "";
        // A failed request issues no further refresh, so polling stops until something calls
        // RefreshRoomList again.
        if (!success || matchList == null)
        {
            status.text = "Couldn't get room list.";
           return ;
        }
        foreach (MatchInfoSnapshot match in matchList)
        {
            roomList.Add(match.name);
            // Takes the first match with exactly one player whose name contains roomID, e.g.
            // roomID "room3" matches "room3id4521" while its creator waits alone.
            if (match.currentSize == 1 && match.name.Contains(roomID))
            {
                Debug.Log("room with one player");
                status.text = "room with one player: " + match.name ;
                JoinRoom(match);
                joinActive = false;
                return;
            }
        }
        if (roomList.Count==0)
            status.text = "No rooms at the moment.";
        // Nothing joinable: request the list again at once, repeating until a join is picked or
        // joinActive is cleared.
        RefreshRoomList();
        
    }
    private void ClearRoomList()
    {
        roomList.Clear();
    }

    public void JoinRoom(MatchInfoSnapshot _match)
    {
        networkManager.matchMaker.JoinMatch(_match.networkId, "", "","",0,0, OnMatchJoined);
    }

    public void OnMatchJoined(bool success, string extendedInfo, MatchInfo matchInfo)
    {
        // Runs before the success check, so gameCanStart is set and the creation loop stops even
        // when the join fails.
        MatchStarted();
        // On success the base NetworkManager starts the client from this match info.
        networkManager.OnMatchJoined(success, extendedInfo, matchInfo);
        
        if (success)
            PlayerJoinedMatch(matchInfo.networkId.ToString());
    }

    private void OnChangeGameAttributes(bool success, string extendedInfo)
    {
        if (success)
        {
            Debug.Log("match attributes are changed, no other player can join. Game has started");
        }
        else
        {
            Debug.Log("changing attributes failed: " + extendedInfo);
        }
    }

    public void PlayerReady(NetworkMessage msg)
    {
        Debug.Log("PlayerReady!");
    }

    public void PlayerDisconected(NetworkMessage msg)
    {
        Debug.Log("PlayerDisconected!");
    }

    public void OnConnected(NetworkMessage msg)
    {
        Debug.Log("Connected!");

    }
    public void AddPlayer(NetworkMessage msg)
    {
        Debug.Log("AddPlayer!");

    }
    //Callback function when a player has created the match on this device.
    public void PlayerCreatedMatch(string id)
    {
        status.text = "PlayerCreatedMatch " + id;
        joinActive = false;

        createActive = false;
        // Stops the creation loop so CreateRoom is not called again once this device owns a match.
        StopCoroutine("StartMatchMaking");
    }
    public void GuestJoinedMatch()
    {
        MatchStarted();
        gameCanStart = true;
        StopCoroutine("StartMatchMaking");
        status.text = "GuestJoinedMatch";
        joinActive = false;
        createActive = false;
          
    }
    //Callback function when a player has joined a match.
    public void PlayerJoinedMatch(string id)
    {
        gameCanStart = true;
        status.text = "PlayerJoinedMatch: " + id;
        joinActive = false;
        createActive = false;
        StopCoroutine("StartMatchMaking");
    }

    /// <summary>
    /// Shows a 10-second countdown in status, from "Waiting... (10)" down to "(1)", then calls
    /// MatchStarted.
    /// </summary>
    IEnumerator WaitForJoin()
    {
        int countdown = 10;
        while (countdown > 0)
        {
            status.text = "Waiting... (" + countdown + ")";

            yield return new WaitForSeconds(1);

            countdown--;
        }

        MatchStarted();
    }

    public void MatchStarted()
    {
        StopTimer();
        gameCanStart  = true;
        StopCoroutine("StartMatchMaking");
    }
    private void TimerTick()
    {
        // Clamps at zero. Values below 10 get a leading zero, so 9 shows 00:09 and 0 shows 00:00.
        if(timerValue>0)
            timerValue--;
        if (timerValue < 10)
            timerText.text = "00:0" + timerValue;
        else
            timerText.text =  "00:" + timerValue;
    }

    private void StopTimer()
    {
    }
    /// <summary>
    /// Calls CreateRoom every 3 seconds until a match is created or gameCanStart is set. The flag is
    /// checked only after each wait, so one more create can happen after it is set.
    /// </summary>
    IEnumerator StartMatchMaking ()
    {
        while (true)
        {
            CreateRoom();
            yield return new WaitForSeconds(3);
            Debug.Log("LOOOP");
            if (gameCanStart)
            {
                Debug.Log("BUBA");
                yield break;
            }
        }
    }
    #endregion

    #region Public Methods



    public void StartBot()
    {
       StopTimer();
        // Sets the static bot flag on WheelSpinnerAndStopper; the chosen index is shared through
        // SetPlayersFakeGame.botPlayerIndex.
        WheelSpinnerAndStopper.startBot = true;
        // The integer Random.Range excludes its upper bound, so id runs from 0 to 149 and
        // fakePeople.listOfPeople needs at least 150 entries.
        int id = Random.Range(0, 150);
        SetPlayersFakeGame.botPlayerIndex = id;
        StartCoroutine("DownloadBotAvatar", fakePeople.listOfPeople[id].avatarLocation);
    }

    IEnumerator DownloadBotAvatar(string url)
    {
        Sprite enemySprite = null;

        // Locations matching these checks load a bundled sprite from Resources/LocalAvatars
        // instead of downloading.
        if (url.Contains("localAvatar") ||  url=="nema")
        {
            enemySprite = Resources.Load<Sprite>("LocalAvatars/" + url);
        }
        else
        {
            using (WWW www = new WWW(url))
            {
                yield return www;

                // A download error falls back to the bundled localAvatar0 sprite.
                if (www.error != null)
                {
                    Debug.Log("Greska Pri Skidanju Slike");
                    enemySprite = Resources.Load<Sprite>("LocalAvatars/localAvatar0");
                }
                else
                {
                    Debug.Log("skinuo sliku protivnika");
                    Texture2D texture = www.texture;
                    // The sprite spans the whole downloaded texture with a centred pivot.
                    enemySprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }
            }
        }
          

        // Also covers a local name with no matching Resources sprite, so FoundPlayer gets
        // localAvatar0 rather than null.
        if (enemySprite == null)
        {
            enemySprite = Resources.Load<Sprite>("LocalAvatars/localAvatar0");
        }
        wheelSpinnerAndStopper.FoundPlayer( enemySprite);
        yield return null;
    }

    private void Update()
    {
        // Keyboard shortcuts for the buttons: S starts another creation loop, H hosts under a
        // random name, J starts join polling.
        if (Input.GetKeyUp(KeyCode.S))
        {
            Debug.Log("Start");
            StartCoroutine("StartMatchMaking");
        }

        //CREATE
        if (Input.GetKeyUp(KeyCode.H))
        {
            SetRoomName("id"+ Random.Range(0, 100000));
            CreateRoom();
        }
        //JOIN
        if (Input.GetKeyUp(KeyCode.J))
        {
            joinActive = true;
            RefreshRoomList();
        }
        
    }

    public void HostTheGame()
    {
        // A random suffix from 0 to 99999 makes clashing names among rooms with the same roomID
        // unlikely.
        SetRoomName("id" + Random.Range(0, 100000));
        CreateRoom();
        helperKeys.SetActive(false);
    }
    public void JoinTheGame()
    {
        // joinActive must be set before RefreshRoomList, or that call returns immediately.
        joinActive = true;
        RefreshRoomList();
        helperKeys.SetActive(false);
    }

    public void AutoJoin()
    {
        // Stopping first keeps a single creation loop and a single timer running after the
        // restart.
        StopCoroutine("StartMatchMaking");
        CancelInvoke("TimerTick");
        StartCoroutine("StartMatchMaking");
        InvokeRepeating("TimerTick", 1f, 1f);
        helperKeys.SetActive(false);

    }

    public void ExitMultiplayerGame()
    {
        // Ends the creation loop, the avatar download and TimerTick before shutting the network
        // down.
        StopAllCoroutines();
        CancelInvoke();
        // A host has an active NetworkServer, while a device that joined only runs a client.
        if (NetworkServer.active)
            networkManager.StopHost();
        else
            networkManager.StopClient();

        if (networkManager.matchMaker != null)
        {
            // The creator destroys its match; a joiner only drops its own node from the match it
            // joined.
            if (myMatchInfo != null)
                networkManager.matchMaker.DestroyMatch(myMatchInfo.networkId, 0, networkManager.OnDestroyMatch);
            else if (networkManager.matchInfo != null)
                networkManager.matchMaker.DropConnection(networkManager.matchInfo.networkId, networkManager.matchInfo.nodeId, 0, networkManager.OnDropConnection);
            networkManager.StopMatchMaker();
        }
    }
    #endregion

}

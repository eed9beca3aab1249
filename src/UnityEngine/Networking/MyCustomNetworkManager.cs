/*
 * Extends the UNET NetworkManager to show client and server events in two Text fields and, after a
 * disconnect, to decide which side is at fault. Each disconnect starts CheckInternetConnection. It
 * shows a loader, tests reachability with a web request, checks for a recent return from app
 * pause, and then tells CardControllerScript whose time ran out. OnApplicationPause supplies the
 * pause timestamps that check relies on. A second class adds keyboard shortcuts to start a server,
 * host or client and to stop a host.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using System.Collections;

public class MyCustomNetworkManager : NetworkManager
{
    public Text m_ClientText;
    public Text m_ServerText;
    public GameObject waitLoader;
    private float timeOfExit;
    private float timeOfReturn;
    private bool didExitGame;
    private float timeInPause;

    /// <summary>
    /// Connection id from the last OnClientConnect, -1 until then; otherwise only logged here.
    /// </summary>
    public int myID = -1;

    IEnumerator CheckInternetConnection()
	{
        // Once the win/lose dialog is up, the disconnect is ignored and no timeout is reported.
        if (WinLoseDialog.isWinloseShown)
        {
            Debug.Log("vec je kraj partije, ne prikazuj wait loader");
            yield return null;
        }
        else
        {
            waitLoader.SetActive(true);
            // Only whether this request fails matters; its content is discarded.
            WWW www = new WWW("https://google.com");
            yield return www;
            bool playerProblems = false;

            // A return from pause less than 3 seconds before this point counts against this
            // player. The point is after the request completes, e.g. resumed at 130.0 s and
            // checked at 131.5 s gives 1.5 < 3.
            if(didExitGame)
            {
                 if(Time.realtimeSinceStartup - timeOfReturn < 3)
                playerProblems = true;
            }
              



            if (www.error == null)
            {
            }
            else
            {
                // An unreachable network also counts against this player.
                playerProblems = true;
            }
            www.Dispose();

            // Keeps the loader visible 3 more seconds before the verdict.
            yield return new WaitForSeconds(3);

            waitLoader.SetActive(false);

            // Both outcomes go through the CardControllerScript singleton, so it must exist when
            // this runs.
            if (playerProblems)
            {
                CardControllerScript.instance.TimeRunOutOnMe();
            }
            else
            {
                CardControllerScript.instance.TimeRunOutOnEnemy();
            }
        }
     

    }

    public override void OnStartClient(NetworkClient client)
    {
        base.OnStartClient(client);
    }

    public override void OnClientConnect(NetworkConnection connection)
    {
        m_ClientText.text = "OnClientConnect " + connection.connectionId + " Connected!";
        myID = connection.connectionId;
        base.OnClientConnect(connection);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Pausing records didExitGame and the start time; resuming stores the return time that
        // CheckInternetConnection compares against.
        if (pauseStatus)
        {
            timeOfExit = Time.realtimeSinceStartup;
            didExitGame = true;
        }
        else
        {

            // The pause length is only logged.
            timeInPause = Time.realtimeSinceStartup - timeOfExit;
            Debug.Log("bio u pauzi: " + timeInPause);
            timeOfReturn = Time.realtimeSinceStartup;
        }
          
    }


    public override void OnClientDisconnect(NetworkConnection connection)
    {
        base.OnClientDisconnect(connection);
        Debug.Log("OnClientDisconnect " + connection.connectionId);

        m_ClientText.text = "OnClientDisconnect " + connection.connectionId + " Lost!";
        // Started by name; OnServerDisconnect starts the same check on the host side.
        StartCoroutine("CheckInternetConnection");
    }
    public override void OnClientError(NetworkConnection conn, int errorCode)
    {
        m_ClientText.text = "OnClientError " + conn.connectionId + " Error:" + errorCode;
        base.OnClientError(conn, errorCode);

    }
    public override void OnStopClient()
    {
        Debug.Log("OnStopClient");
        base.OnStopClient();

    }
    public override void OnClientNotReady(NetworkConnection conn)
    {
        Debug.Log("OnClientNotReady");
        base.OnClientNotReady(conn);
    }

    public override void OnServerConnect(NetworkConnection conn)

    {
        Debug.Log("OnServerConnect: " + conn.connectionId);
        m_ServerText.text = "OnServerConnect: " + conn.connectionId;
        base.OnServerConnect(conn);
    }

    public override void OnServerDisconnect(NetworkConnection conn)

    {
        base.OnServerDisconnect(conn);
        m_ServerText.text = "OnServerDisconnect: " + conn.connectionId;
        Debug.Log("OnServerDisconnect my ID: " + myID + " connectionId: " + conn.connectionId);
        StartCoroutine("CheckInternetConnection");
    }

    public override void OnServerError(NetworkConnection conn, int errorCode)

    {
        Debug.Log("OnServerError: " + conn.connectionId + "   errorCode: " + errorCode);
        m_ServerText.text = "OnServerError: " + conn.connectionId + "   errorCode: " + errorCode;
        base.OnServerError(conn, errorCode);
    }

    public override void OnStopHost()
    {
        Debug.Log("OnStopHost");
        m_ServerText.text = "OnStopHost: ";

    }

    public override void OnDestroyMatch(bool success, string extendedInfo)
    {
        m_ServerText.text = "OnDestroyMatch: " + extendedInfo;
        base.OnDestroyMatch(success, extendedInfo);
    }


}
namespace UnityEngine.Networking

{

    /// <summary>
    /// Keyboard-only controls. With no connected client, no active server and no matchmaker, S
    /// starts a server and H a host (both skipped on WebGL), and C starts a client. X stops a
    /// running host whose local client is connected.
    /// </summary>
    [AddComponentMenu("Network/NetworkManagerHUD")]

    [RequireComponent(typeof(NetworkManager))]

    public class NetworkManagerHUDDule : MonoBehaviour

    {

        public NetworkManager manager;

        [SerializeField] public int offsetX;

        [SerializeField] public int offsetY;

        // Runtime variable

        bool m_ShowServer;

        [SerializeField] public bool showGUI = true;

        void Awake()

        {

            // RequireComponent puts a NetworkManager on this object, so this lookup finds one.
            manager = GetComponent<NetworkManager>();

        }



        void Update()

        {

            if (!showGUI)

                return;



            // The start keys are ignored once matchmaking has begun, so they cannot start a second
            // session beside a matchmaker one.
            if (!manager.IsClientConnected() && !NetworkServer.active && manager.matchMaker == null)

            {

                if (Application.platform != RuntimePlatform.WebGLPlayer)

                {

                    if (Input.GetKeyDown(KeyCode.S))

                    {

                        manager.StartServer();

                    }

                    if (Input.GetKeyDown(KeyCode.H))
                    {

                        manager.StartHost();

                    }

                }

                if (Input.GetKeyDown(KeyCode.C))

                {

                    manager.StartClient();

                }

            }



            if (NetworkServer.active && manager.IsClientConnected())

            {

                if (Input.GetKeyDown(KeyCode.X))
                {

                    manager.StopHost();

                }

            }

        }

    }

}

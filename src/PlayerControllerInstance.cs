/*
 * Networked player object that passes the local player's clicks to the server-side ManagerDurak
 * and applies server messages to the local card UI. Start names the object and, on the local copy
 * only, sets up hands and reports in. Clicks go through the Call wrappers to Commands that run on
 * the server copy. Every Rpc returns early except on the local player's copy, so each client
 * updates only its own view.
 */
using UnityEngine.Networking;
using UnityEngine;

public class PlayerControllerInstance : NetworkBehaviour


{
    public static int playerID;
    void Start()
    {
        // The four branches cover every combination, so in a two-player game each machine names
        // the host's object ServerPlayer and the other ClientPlayer, and the names agree across
        // machines.
        if (isServer && isLocalPlayer)
        {
            transform.name = "ServerPlayer";
        }
        else if (isServer && !isLocalPlayer)
        {
            transform.name = "ClientPlayer";
        }
        else if(!isServer && isLocalPlayer)
        {
            transform.name = "ClientPlayer";
        }
        else if(!isServer && !isLocalPlayer)
        {
            transform.name = "ServerPlayer";
        }

        if(isLocalPlayer)
        {
            
                ManagerCards.instance.InitialiseHands(4, 32);
                // Runs after naming, so the server copy already has the name it will report.
                CallCmdSendMessage();       
        }
    }

    [Command]
    void CmdSendMessage()
    {
        // Runs on the server copy and reports the name that copy gave itself in Start.
        GameObject.Find("ManagerDurak").GetComponent<ManagerDurak>().ReceiveMessage(this.transform.name);
    }

    public void ClickedOnCard(int suit, int value)
    {
        if (isLocalPlayer)
        {
            Debug.Log("ClickedOnCard: " + this.transform.name);
            // playerID is static and stays 0 until RpcSetPlayerID has arrived, so early clicks
            // send id 0.
            CallCmdUserClickedOnCard(playerID, suit, value);
        }
    }

    public void ClickedOnTake()
    {          
            if (isLocalPlayer)
            {               
                    CallCmdClickTake();
            }
    }

    public void ClickedOnPass()
    {
            if (isLocalPlayer)
            {

                    CallCmdClickPass();
            }
    }

    [Command]
    void CmdClickTake()
    {
        ManagerDurak.instance.ButtonTakeClicked();
    }

    [Command]
    void CmdClickPass()
    {
        ManagerDurak.instance.ButtonPassClicked();
    }

    [Command]
    void CmdUserClickedOnCard(int id, int suit, int value)
    {
        ManagerDurak.instance.UserClickedOnCard(id, suit, value);
    }

    [ClientRpc]
    public void RpcReceiveCards(string hand, int id)
    {
        if (!isLocalPlayer)
            return;

        Hand h = Hand.HandFromJSON(hand);
        ManagerCards.instance.PopulateHand(id, h);
    }

    /// <summary>
    /// Background colours for the player's turn (c1) and for waiting (c2), read only by RpcSetTurn.
    /// </summary>
    public Color c1, c2;

    [ClientRpc]
    public void RpcSetTurn(bool myTurn)
    {
        if (!isLocalPlayer)
            return;

        if (myTurn)
        {
            ManagerCards.instance.SetGameStatus("Ti si na potezu");
            Camera.main.backgroundColor = c1;
        }
        else
        {
            ManagerCards.instance.SetGameStatus("Cekaj");
            Camera.main.backgroundColor = c2;
        }
    }

    [ClientRpc]
    public void RpcSetGameEnd(bool won)
    {
        if (!isLocalPlayer)
            return;

        if (won)
            ManagerCards.instance.SetGameStatus("Pobedio si");
        else
            ManagerCards.instance.SetGameStatus("Izgubio si");
    }

    [ClientRpc]
    public void RpcSetPlayerID(int id)
    {
        if (!isLocalPlayer)
            return;

        Debug.Log("id set: " + this.transform.name + "  " + id);
        // The guard above means only the local copy writes this shared static, and the last call
        // wins.
        PlayerControllerInstance.playerID = id;

        
    }

    [ClientRpc]
    public void RpcSetButtons(int state)
    {
        if (!isLocalPlayer)
            return;

        // The state value is passed on unchanged, so ManagerCards.SetButtons decides what each
        // value means.
        ManagerCards.instance.SetButtons(state);
    }

    // Call methods as UNET's weaver writes them.
    public void CallCmdSendMessage()
    {
        SendCommand("CmdSendMessage");
    }

    public void CallCmdUserClickedOnCard(int id, int suit, int value)
    {
        SendCommand("CmdUserClickedOnCard", id, suit, value);
    }

    public void CallCmdClickTake()
    {
        SendCommand("CmdClickTake");
    }

    public void CallCmdClickPass()
    {
        SendCommand("CmdClickPass");
    }

    public void CallRpcReceiveCards(string hand, int id)
    {
        SendRpc("RpcReceiveCards", hand, id);
    }

    public void CallRpcSetPlayerID(int id)
    {
        SendRpc("RpcSetPlayerID", id);
    }

    public void CallRpcSetTurn(bool myTurn)
    {
        SendRpc("RpcSetTurn", myTurn);
    }

    public void CallRpcSetButtons(int state)
    {
        SendRpc("RpcSetButtons", state);
    }

    public void CallRpcSetGameEnd(bool won)
    {
        SendRpc("RpcSetGameEnd", won);
    }
}

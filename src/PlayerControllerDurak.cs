/*
 * Networked player object for a two-player Durak card game: each player's local actions go to the
 * server as commands, and server messages come back as client RPCs that drive the local card,
 * talon and timer controllers. Commands find the scene object named "ManagerDurakImproved" and
 * pass the work to it, usually with this object's name as the player's identity. Most RPC handlers
 * return early unless this copy is the local player, so only the owning client reacts. Start must
 * run first: it names the object and registers it with CardControllerScript and TalonController
 * before any other call reaches them.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerControllerDurak : NetworkBehaviour {

	/// <summary>
	/// Static, so every PlayerControllerDurak in the process shares one value; whichever object
	/// last runs SetPlayerID or RpcSetPlayerID sets it.
	/// </summary>
	public static int playerID = 0;
	/// <summary>
	/// Camera background colours chosen in RpcSetTurn: c1 when it is this player's turn, c2
	/// otherwise.
	/// </summary>
	public Color c1, c2;

    /// <summary>
    /// True until the first RpcSetTurn, which uses it to delay only the first timer start.
    /// </summary>
    bool firstTimeTick = true;
	// Use this for initialization
	void Start () {

        // In single player only the local object named "ServerPlayer" registers itself and reports
        // ready at once. It skips the naming below and the initial message, and no other object
        // acts.
        if (ManagerDurakImproved.singlePlayer)
        {
            if(isLocalPlayer && name == "ServerPlayer")
            {
                CardControllerScript.instance.localPlayer = gameObject;
                TalonController.instance.localPlayer = gameObject;
                CallCmdSendReadyMessage();
            }
            return;
        }

        // Both peers name the objects so the host's player is "ServerPlayer" and the joining
        // player is "ClientPlayer" on every machine. For example, the host names its local object
        // "ServerPlayer", and the client names that same remote object "ServerPlayer" too.
        // Commands and RPCs that carry a name therefore agree on both sides.
        if (isServer)
        {
            if (isLocalPlayer)
                transform.name = "ServerPlayer";
            else
                transform.name = "ClientPlayer";
        }
        else
        {
            if (isLocalPlayer)
                transform.name = "ClientPlayer";
            else
                transform.name = "ServerPlayer";
        }

        if (isLocalPlayer)
        {
            // The controllers need localPlayer before the server can answer the initial message,
            // so the initial message is sent only after this assignment.
            CardControllerScript.instance.localPlayer = gameObject;
            TalonController.instance.localPlayer = gameObject;
            CallCmdSendInitialMessage();
        }
    }

    public void PlayerChangedHandOrder(bool reorderBySuit)
    {
        // The bool becomes an int before crossing the network: true gives 1 and false gives 0.
        // RpcEnemyChangedOrder reads it back the same way.
        if (reorderBySuit)
        {
            CallCmdPlayerChangedHandOrder(name, 1);
        }
        else
        {
            CallCmdPlayerChangedHandOrder(name, 0);
        }
    }

    [Command]
    void CmdPlayerChangedHandOrder(string nameOfPlayer, int reorder)
    {
        Debug.Log("CmdSendChatMessage");
        // On the server the sender is identified by this object's name, which Start set to
        // "ServerPlayer" or "ClientPlayer".
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().PlayerChangedHandOrder(name, reorder);
    }

    [ClientRpc]
    public void RpcEnemyChangedOrder(int order)
    {
        if (!isLocalPlayer)
            return;
        
        Debug.Log("RpcEnemyChangedOrder: " + order);
        bool reorderBySuit;
        // Only 1 means reorder by suit; any other value, not just 0, gives false.
        if(order == 1)
             reorderBySuit = true;
        else
             reorderBySuit = false;
        GameObject.Find("HandHolderEnemy").GetComponent<HandHolder>().SetReorder(reorderBySuit);
    }

    public void ILostOnPenalties()
    {
        CallCmdILostOnPenalties();
    }

    [Command]
    void CmdILostOnPenalties()
    {
        Debug.Log("CmdSendChatMessage");
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().PlayerLostOnPenalties(name);
    }

    void BeforeReadyState()
    {
        CardControllerScript.instance.BeforeReadyState();
    }

    public void PlayerIsReady()
    {
        CallCmdSendReadyMessage();
    }

    public void SendChatMessage(int messageID, int messageIndex)
    {
        CallCmdSendChatMessage(messageID, messageIndex);
    }

    [Command]
    void CmdSendChatMessage(int messageID, int messageIndex)
    {
        Debug.Log("CmdSendChatMessage");
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().ChatMessageReceived(messageID, messageIndex, name);
    }

    [ClientRpc]
    public void RpcEnemySentChatMessage(int messageID, int messageIndex)
    {
        if (!isLocalPlayer)
            return;

        Debug.Log("RpcEnemySentChatMessage: " + messageID);
        CardControllerScript.instance.EnemySentMessage(messageID, messageIndex);

    }

    //TALON EVENTS
    public void ClickedOnTake()
    {
        
        if (!isLocalPlayer)
            return;

        // Local state changes before the server hears of it. The take flag is set, the opponent's
        // timer starts and buttons go to state 0, so the UI reacts without waiting for the
        // network.
        CardControllerScript.playerClickedOnTake = true;
        GameplayTimeController.instance.EnemyStartedTurn();
        CardControllerScript.instance.SetPlayerButtons(0);
        CallCmdClickTake();
    }
    [ClientRpc]
    public void RpcEnemyClickedPass()
    {
        if (!isLocalPlayer)
            return;

        Debug.Log("RpcEnemyClickedPass");
        // Mirrors ClickedOnPass: the talon is cleared on the opponent's client when the server
        // relays the pass.
        TalonController.instance.DismissCardsOnTalon();
    }
    public void ClickedOnPass()
    {
        if (!isLocalPlayer)
            return;

        CardControllerScript.instance.SetPlayerButtons(0);
        // The talon is dismissed locally before CmdClickPass is sent, so this client does not wait
        // for a round trip.
        TalonController.instance.DismissCardsOnTalon();
        CallCmdClickPass();
    }

    [ClientRpc]
    public void RpcEnemyClickedTake()
    {
        if (!isLocalPlayer)
            return;

        Debug.Log("RpcEnemyClickedTake");
        CardControllerScript.enemyClickedOnTake = true;
        // The opponent took the cards, so the static enemy flag is set and this player's buttons
        // switch to state 3.
        CardControllerScript.instance.SetPlayerButtons(3);
    }
    [ClientRpc]
    public void RpcEnemyClickedGive()
    {
        if (!isLocalPlayer)
            return;
        // The opponent's timer starts when the opponent gives, the reverse of ClickedOnGive, which
        // starts this player's timer.
        GameplayTimeController.instance.EnemyStartedTurn();
        Debug.Log("RpcEnemyClickedGive");
        TalonController.instance.TransferCardsToDefender();
    }
    public void ClickedOnGive()
    {
        if (!isLocalPlayer)
            return;

        GameplayTimeController.instance.PlayerStartedTurn();
        CardControllerScript.instance.SetPlayerButtons(0);
        TalonController.instance.TransferCardsToDefender();
        CallCmdClickGive();

    }


    //END OF TALON EVENTS

    [ClientRpc]
    public void RpcSetAdutSuit(int suit)
    {
        if (!isLocalPlayer)
            return;
        CardControllerScript.instance.ReceivedAdutSuit(suit);
    }
    public void SendAttCards(Hand h)
    {
        if (!isLocalPlayer)
            return;
        Debug.Log("salje spustene karte");
        // The hand is sent as a JSON string made by Hand.HandToJSON. The server command passes the
        // string on without a player name.
        CallCmdPlayerDroptAttCards(Hand.HandToJSON(h));
    }
    public void SendDeffCard(Card c, string child)
    {
        if (!isLocalPlayer)
            return;
        Debug.Log("salje deff kartu");
        // child is passed through to the server as it is, with the card serialized by
        // Card.CardToJSON.
        CallCmdPlayerDroptDefCard(Card.CardToJSON(c), child);
    }
    public void SendCardSelected(int card)
    {
        if (!isLocalPlayer)
            return;

        CallCmdPlayerSelectedCard(card);
    }
    public void SendCardDeselected(int card)
    {
        if (!isLocalPlayer)
            return;

        CallCmdPlayerDeselectedCard(card);
    }
    [ClientRpc]
    public void RpcSetStartingDeck(string initial)
    {
        if (!isLocalPlayer)
            return;
        // The deck arrives as JSON and is rebuilt with Deck.DeckFromJSON before it is handed to
        // the 3D holder.
        Deck d = Deck.DeckFromJSON(initial);
        Initial3DCardHolder.instance.SetStardDeck(d);
    }

    public void RequestNewCards(int cardCount)
    {
        if (!isLocalPlayer)
            return;
        // cardCount is not sent; the server command carries only this object's name.
        CallCmdRequestNewCards();
    }

    /// <summary>
    /// Same id dispatch as RpcReceiveCards but called directly, without the local-player check or
    /// the network.
    /// </summary>
    public void TestReceiveCards(string hand, int id)
    {
        Hand h = Hand.HandFromJSON(hand);
        if (id == 0)
            CardControllerScript.instance.ReceivedEnemyCards(h);
        else if (id == 1)
            CardControllerScript.instance.ReceivedPlayerCards(h);
        else if (id == 2)
            CardControllerScript.instance.EnemyDroptAttackingCards(h);
        else if (id == 3)
        { }
        else if (id == 4)
            CardControllerScript.instance.AddCardsToPlayerHand(h);
        else if (id == 5)
            CardControllerScript.instance.AddCardsToEnemyHand(h);
    }

    [ClientRpc]
    public void RpcCardsLeftChanged(int left)
    {
        // No isLocalPlayer check here, so every client updates the shown count of remaining cards
        // whichever player object receives it.
        Initial3DCardHolder.instance.SetLeftCards(left);
    }

    [ClientRpc]
    public void RpcReceiveCards(string hand, int id)
    {
        if (!isLocalPlayer)
            return;
        Hand h = Hand.HandFromJSON(hand);
        // The id picks the target. 0 gives the opponent's initial cards, 1 this player's, 2 the
        // opponent's attacking cards, 4 cards added to this hand and 5 cards added to the
        // opponent's hand. 3 and any other id do nothing. For example, id 4 with a two-card hand
        // adds both to this player's hand.
        if (id == 0)
            CardControllerScript.instance.ReceivedEnemyCards(h);
        else if (id == 1)
            CardControllerScript.instance.ReceivedPlayerCards(h);
        else if (id == 2)
            CardControllerScript.instance.EnemyDroptAttackingCards(h);
        else if (id == 3)
        { }
        else if (id == 4)
            CardControllerScript.instance.AddCardsToPlayerHand(h);
        else if (id == 5)
            CardControllerScript.instance.AddCardsToEnemyHand(h);
    }
    [ClientRpc]
    public void RpcEnemyPlayedDefenceCard(string c, string name)
    {
        if (!isLocalPlayer)
        {
            return;
        }
        Card card = Card.CardFromJSON(c);
        CardControllerScript.instance.EnemyDroptDefendingCard(card, name);
    }
    [ClientRpc]
    public void RpcSetTurn(bool myTurn)
    {
        if (!isLocalPlayer)
            return;
        if (myTurn)
        {

            // The attacking flag follows the turn: true while it is this player's move, set false
            // in the else branch.
            CardControllerScript.instance.isPlayerAttacking = true;

            // On the first turn only, the timer starts 2.5 seconds later, through Invoke. Every
            // later turn starts the timer at once. Invoke finds the method by its string name, so
            // renaming PlayerStarted or EnemyStarted breaks this with no compile error.
            if (firstTimeTick)
            {
                firstTimeTick = false;
                Invoke("PlayerStarted", 2.5f);
            }
            else
                GameplayTimeController.instance.PlayerStartedTurn();
            CardControllerScript.instance.SetGameStatus("Ti si na potezu");
            Camera.main.backgroundColor = c1;
        }
        else
        {
            CardControllerScript.instance.isPlayerAttacking = false;
            if (firstTimeTick)
            {
                firstTimeTick = false;
                Invoke("EnemyStarted", 2.5f);
            }
            else
                GameplayTimeController.instance.EnemyStartedTurn();
            CardControllerScript.instance.SetGameStatus("Cekaj");
            Camera.main.backgroundColor = c2;
        }
    }

    /// <summary>
    /// Invoke target for the delayed first-turn timer; the name must match the string passed in
    /// RpcSetTurn.
    /// </summary>
    void PlayerStarted()
    {
        GameplayTimeController.instance.PlayerStartedTurn();
    }
    /// <summary>
    /// Invoke target for the delayed first-turn timer when the opponent moves first.
    /// </summary>
    void EnemyStarted()
    {
        GameplayTimeController.instance.EnemyStartedTurn();
    }

    [ClientRpc]
    public void RpcSetGameEnd(bool won)
    {
        if (!isLocalPlayer)
            return;
        if (won)
            CardControllerScript.instance.IWonTheGame();
        else CardControllerScript.instance.ILostTheGame();
    }

    public void SetPlayerID(int id)
    {
        // Sets the shared static ID without the BeforeReadyState step that RpcSetPlayerID adds.
        Debug.Log("id set: " + transform.name + "  " + id);
		playerID = id;
    }

	[ClientRpc]
	public void RpcSetPlayerID(int id)
	{
        if (!isLocalPlayer)
            return;
		Debug.Log ("id set: " + transform.name +"  "+id);
		playerID = id;
        // Receiving the ID moves the card controller into its before-ready state, so the ID must
        // arrive before the player reports ready.
        BeforeReadyState();
    }

	[ClientRpc]
	public void RpcSetEnemyData(string data)
	{
        if (!isLocalPlayer)
            return;
		CardControllerScript.instance.SetEnemyData (data);
	}

    [ClientRpc]
    public void RpcSetButtons(int state)
    {
        if (!isLocalPlayer)
            return;

        CardControllerScript.instance.SetPlayerButtons(state);
    }

    [ClientRpc]
    public void RpcEnemySelectedCard(int cardIndex)
    {
        if (!isLocalPlayer)
            return;

        CardControllerScript.instance.ReceivedEnemyCardSelected(cardIndex);
    }

    [ClientRpc]
    public void RpcEnemyDeselectedCard(int cardIndex)
    {
        if (!isLocalPlayer)
            return;

        CardControllerScript.instance.ReceivedEnemyCardDeselected(cardIndex);
    }


    [Command]
    void CmdSendInitialMessage()
    {
        // Uses the name set in Start to identify which player is sending the initial message.
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().ReceiveInitialMessage(transform.name);
    }

    [Command]
    void CmdSendReadyMessage()
    {
        // Also called straight from Start in single player, skipping the initial message.
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().ReceiveMessageReady(transform.name);
    }
	[Command]
	public void CmdSendPlayerData(string data)
	{
		GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().ReceivePlayerData (data, transform.name);
	}

    [Command]
    void CmdRequestNewCards()
    {
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().PlayerRequestedNewCards(name);
    }

    [Command]
    void CmdClickTake()
    {
        Debug.Log("CmdClickTake");
        // Take, pass and give commands send no player name, so the manager cannot tell from these
        // calls which player clicked.
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().ButtonTakeClicked();
    }
    [Command]
    void CmdClickPass()
    {
        Debug.Log("CmdClickPass");
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().ButtonPassClicked();
    }
    [Command]
    void CmdClickGive()
    {
        Debug.Log("CmdClickGive");
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().ButtonGiveClicked();
    }

    [Command]
    void CmdPlayerDroptAttCards(string cards)
    {
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().PlayerDropedAttackingCards(cards);
    }
    [Command]
    void CmdPlayerDroptDefCard(string card, string child)
    {
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().PlayerDropedDefendingCard(card, child);
    }
    [Command]
    void CmdPlayerSelectedCard(int card)
    {
        // Selection and deselection send only the card index and this object's name;
        // RpcEnemySelectedCard and RpcEnemyDeselectedCard carry the same index to the other side.
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().PlayerSelectedCard(card, transform.name);
    }
    [Command]
    void CmdPlayerDeselectedCard(int card)
    {
        GameObject.Find("ManagerDurakImproved").GetComponent<ManagerDurakImproved>().PlayerDeselectedCard(card, transform.name);
    }

    [ClientRpc]
    public void RpcEnemyWonGame()
    {
        if (!isLocalPlayer)
            return;
        // gameOver is set before the end animation, the same way as in RpcYouWonGame and
        // RpcDrawGame.
        CardControllerScript.instance.gameOver = true;
        CardControllerScript.instance.Moan();
    }
    [ClientRpc]
    public void RpcYouWonGame()
    {
        if (!isLocalPlayer)
            return;
        CardControllerScript.instance.gameOver = true;
        CardControllerScript.instance.Celebrate();
    }
    [ClientRpc]
    public void RpcDrawGame()
    {
        if (!isLocalPlayer)
            return;
        CardControllerScript.instance.gameOver = true;
        CardControllerScript.instance.DrawGame();
    }

    // Call methods as UNET's weaver writes them.
    public void CallCmdSendInitialMessage()
    {
        // Each wrapper passes the target method's name as a string with its arguments in declared
        // order. Renaming a Cmd or Rpc method, or reordering its parameters, without changing the
        // matching wrapper breaks the call, and the compiler does not catch it.
        SendCommand("CmdSendInitialMessage");
    }

    public void CallCmdSendReadyMessage()
    {
        SendCommand("CmdSendReadyMessage");
    }

    public void CallCmdSendPlayerData(string data)
    {
        SendCommand("CmdSendPlayerData", data);
    }

    public void CallCmdRequestNewCards()
    {
        SendCommand("CmdRequestNewCards");
    }

    public void CallCmdClickTake()
    {
        SendCommand("CmdClickTake");
    }

    public void CallCmdClickPass()
    {
        SendCommand("CmdClickPass");
    }

    public void CallCmdClickGive()
    {
        SendCommand("CmdClickGive");
    }

    public void CallCmdPlayerDroptAttCards(string cards)
    {
        SendCommand("CmdPlayerDroptAttCards", cards);
    }

    public void CallCmdPlayerDroptDefCard(string card, string child)
    {
        SendCommand("CmdPlayerDroptDefCard", card, child);
    }

    public void CallCmdPlayerSelectedCard(int card)
    {
        SendCommand("CmdPlayerSelectedCard", card);
    }

    public void CallCmdPlayerDeselectedCard(int card)
    {
        SendCommand("CmdPlayerDeselectedCard", card);
    }

    public void CallCmdSendChatMessage(int messageID, int messageIndex)
    {
        SendCommand("CmdSendChatMessage", messageID, messageIndex);
    }

    public void CallCmdILostOnPenalties()
    {
        SendCommand("CmdILostOnPenalties");
    }

    public void CallCmdPlayerChangedHandOrder(string nameOfPlayer, int reorder)
    {
        // The name travels with the reorder value, but CmdPlayerChangedHandOrder passes this
        // object's name to the manager instead.
        SendCommand("CmdPlayerChangedHandOrder", nameOfPlayer, reorder);
    }

    public void CallRpcSetPlayerID(int id)
    {
        // The server picks the player object to call this on; only that player's client acts,
        // because of the isLocalPlayer check in RpcSetPlayerID.
        SendRpc("RpcSetPlayerID", id);
    }

    public void CallRpcSetEnemyData(string data)
    {
        SendRpc("RpcSetEnemyData", data);
    }

    public void CallRpcSetStartingDeck(string initial)
    {
        SendRpc("RpcSetStartingDeck", initial);
    }

    public void CallRpcSetAdutSuit(int suit)
    {
        SendRpc("RpcSetAdutSuit", suit);
    }

    public void CallRpcSetTurn(bool myTurn)
    {
        SendRpc("RpcSetTurn", myTurn);
    }

    public void CallRpcReceiveCards(string hand, int id)
    {
        // The hand must already be JSON that Hand.HandFromJSON can read, and id must use the
        // mapping in RpcReceiveCards.
        SendRpc("RpcReceiveCards", hand, id);
    }

    public void CallRpcCardsLeftChanged(int left)
    {
        // Reaches every client through RpcCardsLeftChanged, which has no local-player check.
        SendRpc("RpcCardsLeftChanged", left);
    }

    public void CallRpcSetButtons(int state)
    {
        SendRpc("RpcSetButtons", state);
    }

    public void CallRpcEnemyPlayedDefenceCard(string c, string name)
    {
        // c must be JSON that Card.CardFromJSON can read.
        SendRpc("RpcEnemyPlayedDefenceCard", c, name);
    }

    public void CallRpcEnemyClickedPass()
    {
        SendRpc("RpcEnemyClickedPass");
    }

    public void CallRpcEnemyClickedTake()
    {
        SendRpc("RpcEnemyClickedTake");
    }

    public void CallRpcEnemyClickedGive()
    {
        SendRpc("RpcEnemyClickedGive");
    }

    public void CallRpcEnemySentChatMessage(int messageID, int messageIndex)
    {
        SendRpc("RpcEnemySentChatMessage", messageID, messageIndex);
    }

    public void CallRpcEnemyChangedOrder(int order)
    {
        // order uses the 1 or 0 encoding from PlayerChangedHandOrder.
        SendRpc("RpcEnemyChangedOrder", order);
    }

    public void CallRpcEnemySelectedCard(int cardIndex)
    {
        SendRpc("RpcEnemySelectedCard", cardIndex);
    }

    public void CallRpcEnemyDeselectedCard(int cardIndex)
    {
        SendRpc("RpcEnemyDeselectedCard", cardIndex);
    }

    public void CallRpcEnemyWonGame()
    {
        SendRpc("RpcEnemyWonGame");
    }

    public void CallRpcYouWonGame()
    {
        SendRpc("RpcYouWonGame");
    }

    public void CallRpcDrawGame()
    {
        // The draw result is handled through RpcDrawGame, which sets gameOver like the win and
        // loss RPCs.
        SendRpc("RpcDrawGame");
    }
}

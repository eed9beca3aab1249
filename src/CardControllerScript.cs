/*
 * Drives the local side of a two-player card match: it turns mouse presses, holds and releases
 * into card selection, dragging and talon clicks, checks each move against the cards on the talon,
 * and forwards selections, plays and chat to the PlayerControllerDurak on localPlayer. Calls
 * coming back through that controller (hands, trump suit, enemy plays, enemy messages, enemy
 * profile) update the hand holders, the talon and the action buttons. selectedCards is the shared
 * state: clicks and drags fill it, and each successful play or timeout empties it and deselects
 * its cards. A turn timeout makes an automatic move and counts penalties. The first end-of-game
 * call locks the result through gameIsFinished and stops input through gameOver.
 */
using Facebook.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CardControllerScript : MonoBehaviour
{
    public UserSettingsSO userSettings;
    public Image avatarImage;

    public GameObject localPlayer;
    /// <summary>
    /// Set in Awake, so other components can reach this controller only after Awake has run.
    /// </summary>
    public static CardControllerScript instance;
    public Camera HudCamera;
    /// <summary>
    /// Transform hit by the raycast on the last mouse press; the release compares against it to
    /// tell a click from a press that ended elsewhere.
    /// </summary>
    Transform rez2dKamera;

    bool multiDragEnabled = true;

    /// <summary>
    /// True while the press began on a card in the player's hand; it also blocks opening the chat
    /// options.
    /// </summary>
    bool isUserHoldingCard;
    /// <summary>
    /// Set once a press has been held past 0.2 seconds, which turns the release into a drop instead
    /// of a click.
    /// </summary>
    bool thereWasDraging;
    /// <summary>
    /// Set when the press hit the talon collider; the release acts on it only if it comes within
    /// 0.7 seconds.
    /// </summary>
    bool clickedOnTalon;
    private float timeOfClick;

    Transform currentCard;
    Card currentCardInstance;
    bool startedDraging;

    /// <summary>
    /// Cards the player has picked; a drag moves them all together, and a talon click plays them
    /// all.
    /// </summary>
    List<Transform> selectedCards;
    public HandHolder playerHandHolder;
    public HandHolder enemyHandHolder;
    public DragingHandHolder dragingHandHolder;
    public TalonController talonController;

    public GameObject buttonPass;
    public GameObject buttonTake;
    public GameObject buttonGive;

    /// <summary>
    /// Static, like the flags below, so it outlives this instance; Awake resets only the instance
    /// flags, not these.
    /// </summary>
    public static int adutSuit;

    /// <summary>
    /// When a drag starts on a card that was not selected, that card is selected for the drag and
    /// this flag asks a failed drag to deselect it again.
    /// </summary>
    bool unselectLastCard;
    Transform lastCard;
    /// <summary>
    /// Set outside this class; while true, the attacker's buttons show Give instead of Pass.
    /// </summary>
    public static bool enemyClickedOnTake;
    /// <summary>
    /// While true, Update ignores all input and the player's defend drops show no buttons.
    /// </summary>
    public static bool playerClickedOnTake;
    [HideInInspector] public bool gameOver;
    bool chatOptionsVisible;
    /// <summary>
    /// Chat cooldown: cleared when a message is sent and set again by UserCanSpeakAgain five
    /// seconds later.
    /// </summary>
    bool canSpeekNow = true;
    float timeOfLastMessage;
    public GameObject playerChatOptions;
    public GameObject enemyLeftDialog;
    public GameObject playerLeftDialog;
    bool gameIsFinished;
    public Color activeColor;
    public Color inactiveColor;
    public Text[] chatTexts;
    public GameObject[] playerMessages;
    public GameObject [] enemyMessages;
    public Text enemyName;
    public Text enemyLevel;
    public Image enemyAvatarImage;
    public Image enemyFlagImage;
    public EnemySettingsSO enemyData;
    public Sprite unknownPlayerSprite;
    Sprite enemySprite;
    public WheelSpinnerAndStopper wheelSpinnerAndStopper;
    public GameObject wheelScreen;
    public GameObject waitLoader;
    public GameObject[] adutSuitIcons;
    public GameObject winLoseDialog;
    public WinLoseDialog winScript;

    public Text myName;
    public Text myLevel;
    public Image myFlag;
    public UserSettingsSO mySettings;

    public static bool isPlayerTurn = true;
    public bool isPlayerAttacking = true;

    /// <summary>
    /// World point of the last raycast hit, or Vector3.zero on a miss; the talon click checks and
    /// drops use it to place a defending card.
    /// </summary>
    Vector3 clickPositionIn3D;
    /// <summary>
    /// Set by an automatic move so that a mouse release already in progress is not treated as a
    /// click on a card.
    /// </summary>
    bool playedAutoMove;

    /// <summary>
    /// Total timeouts in the match; together with the consecutive count below it decides a penalty
    /// loss.
    /// </summary>
    int numberOfPenalties;
    int numberOfConsecutivePenalties;
    
    public void TimeRunOutOnEnemy()
    {
        // The gameIsFinished guard makes the first of the finishing calls decide the result; later
        // ones return at once.
        if (gameIsFinished) { return; }
        gameIsFinished = true;
        GameplayTimeController.instance.GameFinished();
        SetPlayerButtons(0);
        gameOver = true;
        WinLoseDialog.iWon = true;
        OnFireController.instance.PlayerWon();
        // The wheel screen is hidden so the left-game dialog is not covered by the matchmaking
        // view.
        if (wheelScreen.activeInHierarchy) { wheelScreen.SetActive(false); }
        enemyLeftDialog.SetActive(true);
    }

    public void TimeRunOutOnMe()
    {
        if (gameIsFinished) { return; }
        gameIsFinished = true;
        // Same flow as TimeRunOutOnEnemy with the result reversed, ending on the player-left
        // dialog.
        Debug.Log("Moan");
        WinLoseDialog.iWon = false;
        SetPlayerButtons(0);
        GameplayTimeController.instance.GameFinished();
        gameOver = true;
        OnFireController.instance.EnemyWon();
        if (wheelScreen.activeInHierarchy) { wheelScreen.SetActive(false); }
        playerLeftDialog.SetActive(true);
    }

    public void Celebrate()
    {
        // Sets the guard itself and then defers to IWonTheGame, which does not check it.
        if (gameIsFinished) { return; }
        gameIsFinished = true;
        Debug.Log("Celebrate");
        IWonTheGame();
    }

    public void Moan()
    {
        if (gameIsFinished) { return; }
        gameIsFinished = true;
        Debug.Log("Moan");
        ILostTheGame();
    }

    public void DrawGame()
    {
        Debug.Log("Draw??");
        // Logs before the guard, so a repeated call still logs but changes nothing.
        if (gameIsFinished) { return; }
        gameIsFinished = true;
        IDrawGame();
    }

    public void UserClickedOnSelf()
    {
        // Chat can't be toggled while a card press is in progress, so a press on a card does not
        // also open the menu.
        if (isUserHoldingCard) { return; }

        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.MESSAGE_BUBBLE_CLICKED, 0);
        }

        if (chatOptionsVisible)
        {
            HideChatOptions();
        }
        else
        {
            ShowChatOptions();
        }
    }

    public void ShowChatOptions()
    {
        if (isUserHoldingCard) { return; }
        chatOptionsVisible = true;
        // The Animator sits on the parent of playerChatOptions and owns the show and hide
        // animation through its ShowMessages bool.
        playerChatOptions.transform.parent.GetComponent<Animator>().SetBool("ShowMessages", true);
    }

    public void HideChatOptions()
    {
        chatOptionsVisible = false;
        playerChatOptions.transform.parent.GetComponent<Animator>().SetBool("ShowMessages", false);
    }
    
    public void SendChatMessage(int id)
    {
        // While the cooldown runs, further sends are ignored and the texts are greyed out by
        // SetTextColors(false).
        if(!canSpeekNow) { return; }
        canSpeekNow = false;
        SetTextColors(false);
        HideChatOptions();
        Debug.Log("klik na poruku: " + id);
        timeOfLastMessage = Time.realtimeSinceStartup;
        playerMessages[id].SetActive(true);
        // EnableSingleChild picks which variant of the bubble to show, and that index is sent on
        // so the other side can show the same variant.
        int choosenIndex = playerMessages[id].transform.GetChild(0).GetChild(0).GetComponent<EnableSingleChild>().EnableSpecificShild();
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.MESSAGE_BUBBLES_SHOWN, 0);
        }
        
        // Invoke finds these methods by name, so renaming them silently stops the bubble from
        // hiding and the cooldown from ending.
        Invoke("TurnPlayerMessagesOff", 2f);
        Invoke("UserCanSpeakAgain", 5f);

        if (localPlayer != null)
        {
            localPlayer.GetComponent<PlayerControllerDurak>().SendChatMessage(id, choosenIndex);
        }
    }

    void SetTextColors(bool active)
    {
        // Every chat option text gets the same colour: activeColor when sending is allowed,
        // inactiveColor during the cooldown.
        for (int i = 0; i < chatTexts.Length; i++)
        {
            if (active)
            {
                chatTexts[i].color = activeColor;
            }
            else
            {
                chatTexts[i].color = inactiveColor;
            }
        }
    }

    void UserCanSpeakAgain()
    {
        SetTextColors(true);
        canSpeekNow = true;
    }

    void TurnPlayerMessagesOff()
    {
        for( int i =0; i<playerMessages.Length; i++)
        {
            playerMessages[i].SetActive(false);
        }
    }

    public void EnemySentMessage(int messageID, int messageIndex)
    {
        // Cancels the pending hide of an earlier bubble so the new one stays for its own full two
        // seconds.
        CancelInvoke("TurnEnemyMessagesOff");
        TurnEnemyMessagesOff();
        enemyMessages[messageID].SetActive(true);
        // messageID picks the bubble, messageIndex the same variant the sender chose in
        // SendChatMessage.
        enemyMessages[messageID].transform.GetChild(0).GetChild(0).GetComponent<EnableSingleChild>().EnableChild(messageIndex);
        Invoke("TurnEnemyMessagesOff", 2f);
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.ENEMY_MESSAGE_BUBBLE_SHOWN, 0);
        }
    }

    void TurnEnemyMessagesOff()
    {
        for (int i = 0; i < enemyMessages.Length; i++)
        {
            enemyMessages[i].SetActive(false);
        }
    }

    public void WheelStoped()
    {
        // Reports ready once the wheel stops, then shows the loader until ReceivedAdutSuit hides
        // it.
        localPlayer.GetComponent<PlayerControllerDurak>().PlayerIsReady();
        waitLoader.SetActive(true);
        wheelScreen.SetActive(false);
    }

    public void BeforeReadyState()
    {
        // The player's own profile is packed as an EnemySettingsSO, the same type SetEnemyData
        // fills from JSON.
        EnemySettingsSO newEnemyData = new EnemySettingsSO();
        newEnemyData.Initialize(userSettings);
        string jsonData = JsonUtility.ToJson(newEnemyData);
        Debug.Log("jsonData: " + jsonData);
        localPlayer.GetComponent<PlayerControllerDurak>().CallCmdSendPlayerData(jsonData);
    }

    public void SetEnemyData(string data)
    {
        Debug.Log("SetEnemyData: "+data);
        // Overwrites the fields of the shared enemyData asset in place rather than creating a new
        // object.
        JsonUtility.FromJsonOverwrite(data, enemyData);
        string enemyAvatarUrl = enemyData.avatarURL;
        if(enemyAvatarUrl == string.Empty)
        {
            // An empty URL is mapped to the first built-in avatar, which DownloadAvatar recognises
            // by its localAvatar prefix.
            enemyAvatarUrl = "localAvatar0";
        }
        if (enemyData.playerName == string.Empty){
            // An empty name becomes "User" plus a number from 1000000 up to, but not including,
            // 1000000000, since the integer Random.Range excludes its maximum.
            enemyData.playerName = "User" + UnityEngine.Random.Range(1000000, 1000000000);
        }
        OnFireController.instance.SetEnemyWinStreak(enemyData.winStrike);
        // Started by name, so the coroutine can also be stopped by that name.
        StartCoroutine("DownloadAvatar", enemyAvatarUrl);
        enemyName.text = enemyData.playerName;
        enemyLevel.text = enemyData.currentLevel.ToString();
        enemyFlagImage.sprite = Resources.Load<Sprite>("FlagsBig/" + enemyData.flagName);
    }

    IEnumerator DownloadAvatar(string url)
    {
        // Cleared first so the null check below can tell whether any source produced a sprite.
        enemySprite = null;
        // URLs holding localAvatar are loaded from Resources/LocalAvatars and never downloaded.
        if (url.Contains("localAvatar"))
        {
            enemySprite = Resources.Load<Sprite>("LocalAvatars/" + url);
        }
        else
        {
            using (WWW www = new WWW(url))
            {
                // Waits for the download to finish; a non-null error falls back to the first
                // built-in avatar.
                yield return www;

                if (www.error != null)
                {
                    Debug.Log("Greska Pri Skidanju Slike");
                    enemySprite = Resources.Load<Sprite>("LocalAvatars/localAvatar0");
                }
                else
                {
                    Debug.Log("skinuo sliku protivnika");
                    Texture2D texture = www.texture;
                    // The whole downloaded texture becomes the sprite, with its pivot at the
                    // centre.
                    enemySprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
                }
            }
        }
        // Covers a Resources.Load that found nothing, so the image and the wheel always get a
        // sprite.
        if (enemySprite == null)
        {
            enemySprite = Resources.Load<Sprite>("LocalAvatars/localAvatar0");
        }
        enemyAvatarImage.sprite = enemySprite;
        winScript.SetEnemySprite(url);
        // Handing the sprite to the wheel tells the matchmaking screen that an opponent was found.
        wheelSpinnerAndStopper.FoundPlayer(enemySprite);
        yield return null;
    }

    private void Awake()
    {
        // Clears the per-match end flags; the static turn and take flags are left as they are.
        gameIsFinished = false;
        gameOver = false;
        instance = this;
    }

    public void ReadyClicked()
    {

    }

    public void ReceivedAdutSuit(int suit)
    {
        Debug.Log("ReceivedAdutSuit");
        // suit is used directly as an index into adutSuitIcons, so it must fall within that array.
        adutSuitIcons[suit].SetActive(true);
        adutSuit = suit;
        // Receiving the trump suit ends the wait the loader showed after WheelStoped.
        waitLoader.SetActive(false);
    }

    public void ReceivedPlayerCards(Hand receivedHand)
    {
        playerHandHolder.SetCurrentHand(receivedHand);
    }

    public void ReceivedEnemyCards(Hand receivedHand)
    {
        enemyHandHolder.SetCurrentHand(receivedHand);
    }

    public void AddCardsToPlayerHand(Hand receivedHand)
    {
        playerHandHolder.AdCardsToCurrentHand(receivedHand);
    }

    public void AddCardsToEnemyHand(Hand receivedHand)
    {
        enemyHandHolder.AdCardsToCurrentHand(receivedHand);
    }

    public void EnemyDroptAttackingCards(Hand receivedHand)
    {
        // A single card gets the throw sound, delayed by 0.3 seconds; several cards get the drag
        // sound at once.
        if (receivedHand.GetCardCount() == 1)
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_THROW, 0.3f);
            }
        }
        else
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DRAG_SUCCESSFUL, 0);
            }
        }
        // The enemy's Hand is mapped to the matching card transforms in the enemy hand holder
        // before they are placed on the talon.
        talonController.DropAttackingCards(enemyHandHolder.GetListOfEnemyCards(receivedHand));
        bool takeFlag = talonController.CheckTake();
        // After the enemy attacks, the player is defending: Take is offered only if the talon
        // allows it and the player has not already taken.
        if (playerClickedOnTake)
        {
            SetPlayerButtons(0);
        }
        else if (takeFlag)
        {
            Debug.Log("ukljuci take dugme");
            SetPlayerButtons(2);
        }
        else
        {
            SetPlayerButtons(0);
        }
        enemyHandHolder.HandChanged();
    }

    public void EnemyDroptDefendingCard(Card receivedCard, string childName)
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_THROW, 0.3f);
        }
        talonController.EnemyDroptDefendingCard(enemyHandHolder.GetEnemyCardTransform(receivedCard), childName);
        bool passFlag = talonController.CheckPass();
        // After the enemy defends, the player is attacking: Give if the enemy has chosen to take,
        // otherwise Pass when the talon allows it.
        if (enemyClickedOnTake)
        {
            SetPlayerButtons(3);
        }
        else if (passFlag)
        {
            Debug.Log("ukljuci pass dugme");
            SetPlayerButtons(1);
        }
        else
        {
            SetPlayerButtons(0);
        }
    }

    public void ReceivedEnemyCardSelected(int cardIndex)
    {
        enemyHandHolder.ToggleCardSelectCard(cardIndex);
    }

    public void ReceivedEnemyCardDeselected(int cardIndex)
    {
        enemyHandHolder.ToggleCardDeselectCard(cardIndex);
    }

    //0-sva 3 su off, 1-pass je on, 2-take je on, 3-give je on
    public void SetPlayerButtons(int state)
    {
        // Only states 1 to 3 start the player's turn timer; state 0 hides all three buttons, and
        // any other value changes nothing.
        if (state == 0)
        {
            buttonPass.SetActive(false);
            buttonTake.SetActive(false);
            buttonGive.SetActive(false);
        }
        else if (state == 1)
        {
            GameplayTimeController.instance.PlayerStartedTurn();
            buttonPass.SetActive(true);
            buttonTake.SetActive(false);
            buttonGive.SetActive(false);
        }
        else if (state == 2)
        {
            GameplayTimeController.instance.PlayerStartedTurn();
            buttonPass.SetActive(false);
            buttonTake.SetActive(true);
            buttonGive.SetActive(false);
        }
        else if (state == 3)
        {
            GameplayTimeController.instance.PlayerStartedTurn();
            buttonPass.SetActive(false);
            buttonTake.SetActive(false);
            buttonGive.SetActive(true);
        }
    }

    public void SetGameStatus(string status)
    {

    }

    public void IWonTheGame()
    {
        // Stops the turn timer first so no timeout can fire on a finished game.
        GameplayTimeController.instance.GameFinished();
        SetPlayerButtons(0);
        gameOver = true;
        WinLoseDialog.iWon = true;
        OnFireController.instance.PlayerWon();
        // While matchmaking is still on screen, the result dialog waits for
        // EndWhenMatchmakingInProgress.
        if (wheelScreen.activeInHierarchy)
        {
            StartCoroutine("EndWhenMatchmakingInProgress");
        }
        else
        {
            winLoseDialog.SetActive(true);
        }
    }
    public void ILostTheGame()
    {
        SetPlayerButtons(0);
        GameplayTimeController.instance.GameFinished();
        gameOver = true;
        // A loss is stored as iWon false with the draw flag left untouched.
        WinLoseDialog.iWon = false;
        OnFireController.instance.EnemyWon();
        if (wheelScreen.activeInHierarchy)
        {
            StartCoroutine("EndWhenMatchmakingInProgress");
        }
        else
        {
            winLoseDialog.SetActive(true);
        }
    }

    public void IDrawGame()
    {
        SetPlayerButtons(0);
        GameplayTimeController.instance.GameFinished();
        gameOver = true;
        // A draw is marked by iWon false together with draw true.
        WinLoseDialog.iWon = false;
        WinLoseDialog.draw = true;
        OnFireController.instance.WeDraw();
        if (wheelScreen.activeInHierarchy)
        {
            StartCoroutine("EndWhenMatchmakingInProgress");
        }
        else
        {
            winLoseDialog.SetActive(true);
        }
    }

    IEnumerator EndWhenMatchmakingInProgress()
    {
        // Replaces the wheel with the loader for three seconds and then shows the result dialog.
        waitLoader.SetActive(true);
        wheelScreen.SetActive(false);
        yield return new WaitForSeconds(3f);
        winLoseDialog.SetActive(true);
        waitLoader.SetActive(false);
    }

    private void Start()
    {
        // Created here, before the first Update, because every input path reads this list.
        selectedCards = new List<Transform>();
        SetAvatar();
        SetMyData();
    }

    void SetAvatar()
    {
        // With a PlayFab controller but no user image, the avatar keeps the sprite set in the
        // scene.
        if(PlayFabCustomController.instance != null)
        {
            if(PlayFabCustomController.instance.userImage != null)
            {
                avatarImage.sprite = PlayFabCustomController.instance.userImage;
            }
        }
        else
        {
            avatarImage.sprite = unknownPlayerSprite;
        }
    }

    private void SetMyData()
    {
        myName.text = mySettings.GetPlayerName();
        myLevel.text = mySettings.GetPlayerLevel().ToString();
        // The flag sprite is loaded from Resources/FlagsBig by country code; a missing file leaves
        // the image with no sprite.
        myFlag.sprite = Resources.Load<Sprite>("FlagsBig/" + mySettings.countryCode);
        OnFireController.instance.SetPlayerWinStreak(mySettings.GetPlayerCurrentWinStrike());
    }

    void Update()
    {
        // Input is ignored after the game ends, after the player has taken, and while the chat
        // options are open.
        if (gameOver)
        {
            return;
        }

        if (playerClickedOnTake)
        {
            return;
        }

        if (chatOptionsVisible)
        {
            return;
        }

        // Only a press on a card whose parent is HandHolderPlayer starts holding; a press on the
        // talon only records the talon click.
        if (Input.GetMouseButtonDown(0))
        {
            playedAutoMove = false;
            rez2dKamera = RaycastFunct2DCamera(Input.mousePosition);
            Debug.Log(rez2dKamera);
            if (rez2dKamera.name.Contains("CardInstance") && rez2dKamera.parent.name == "HandHolderPlayer")
            {
                Debug.Log("klik dole na kartu");
                isUserHoldingCard = true;
                currentCard = rez2dKamera;
                currentCardInstance = currentCard.GetComponent<CardInstanceHolder>().ReturnCard();
                timeOfClick = Time.realtimeSinceStartup;
            }
            else if (rez2dKamera.name == "TalonCollider")
            {
                Debug.Log("klik dole na talon");
                clickedOnTalon = true;
                timeOfClick = Time.realtimeSinceStartup;            
            }
        }
        else if (Input.GetMouseButton(0))
        {
            if (isUserHoldingCard)
            { 
                // Holding longer than 0.2 seconds turns the press into a drag, and
                // StartDragingCards runs just once per press.
                if (Time.realtimeSinceStartup - timeOfClick > .2f)
                {
                    thereWasDraging = true;
                    if (!startedDraging)
                    {
                        startedDraging = true;
                        StartDragingCards();
                    }
                }
            }
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // A fresh raycast at release; the card colliders are off during a drag, so it hits
            // what lies under the dragged cards.
            Transform rez2dKameraSada = RaycastFunct2DCamera(Input.mousePosition);

            // Click handling needs the release on the same object as the press; a drag is resolved
            // below either way.
            if (rez2dKamera == rez2dKameraSada)
            {
                if (isUserHoldingCard && !thereWasDraging && !playedAutoMove)
                {
                    Debug.Log("klik na kartu");
                    CardClicked();
                }
                else if (playedAutoMove)
                {
                    playedAutoMove = false;
                }   
                else if (clickedOnTalon)
                {
                    clickedOnTalon = false;
                    // A talon press held 0.7 seconds or longer is dropped without any action.
                    if (Time.realtimeSinceStartup - timeOfClick < .7f)
                    {
                        CheckClickOnTalon();
                    }
                }
            }
            if (thereWasDraging)
            {
                Debug.Log("drag ended");
                CardDraged(rez2dKameraSada.name);
            }
            // These press flags are cleared on every release, whatever happened.
            thereWasDraging = false;
            startedDraging = false;
            isUserHoldingCard = false;
        }
    }

    void CheckClickOnTalon()
    {
        // A talon click plays the current selection, so with nothing selected it does nothing.
        if (selectedCards.Count == 0)
        {
            Debug.Log("nema selektovanih");
            return;
        }
        bool takeSuccessful = CheckIfClickOnTalonSuccessful(selectedCards[0].name);
        if (!takeSuccessful)
        {
            Debug.Log("click na talon nije dobar");
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DRAG_NOT_SUCCESSFUL, 0);
            }
        }
        else
        {
            Debug.Log("click na talon dobar");
            // A move the player makes resets the consecutive penalty count; the total count is
            // kept.
            numberOfConsecutivePenalties = 0;
            for (int i = 0; i < selectedCards.Count; i++)
            {
                // Each card that is still selected is deselected locally and the deselection is
                // sent with the card's index in the hand.
                if (selectedCards[i].GetComponent<CardInstanceHolder>().IsSelected())
                {
                    selectedCards[i].GetComponent<CardInstanceHolder>().DeselectCard();
                    int cardIdx = playerHandHolder.GetCardIndex(selectedCards[i]);
                    if (localPlayer != null)
                    {
                        localPlayer.GetComponent<PlayerControllerDurak>().SendCardDeselected(cardIdx);
                    }
                }
            }
            // Colliders are turned off before the cards leave the hand, as a drag does.
            DisableColisionOnCards();
            DropCardsWhenClicked(this.name);
            // The selection is emptied only after DropCardsWhenClicked has read it.
            selectedCards.RemoveRange(0, selectedCards.Count);
            playerHandHolder.HandChanged();
            HandHolder.cardsAreInHand = true;
            // The turn timer moves to the enemy after an attack; after a defence it stays with the
            // player while the talon still allows taking.
            if (isPlayerAttacking)
            {
                GameplayTimeController.instance.EnemyStartedTurn();
            }
            else
            {
                if (talonController.CheckTake())
                {
                    GameplayTimeController.instance.PlayerStartedTurn();
                }
                else
                {
                    GameplayTimeController.instance.EnemyStartedTurn();
                }
            }
        }
    }

    void StartDragingCards()
    {
        // A drag that starts on an unselected card adds that card to the selection, and
        // unselectLastCard lets a failed drag undo that.
        if (!selectedCards.Contains(currentCard))
        {
            unselectLastCard = true;
            lastCard = currentCard;
            currentCard.GetComponent<CardInstanceHolder>().CardClicked();
            bool isSelected = currentCard.GetComponent<CardInstanceHolder>().IsSelected();
            if (isSelected)
            {
                int cardIdx = playerHandHolder.GetCardIndex(currentCard);
                if (localPlayer != null)
                {
                    localPlayer.GetComponent<PlayerControllerDurak>().SendCardSelected(cardIdx);
                }
            }
            else
            {
                int cardIdx = playerHandHolder.GetCardIndex(currentCard);
                if (localPlayer != null)
                {
                    localPlayer.GetComponent<PlayerControllerDurak>().SendCardDeselected(cardIdx);
                }
            }
            selectedCards.Add(currentCard);
        }
        // The cards are ordered before the dragging holder takes them, so they keep their layout
        // while moved.
        SortByPosition();
        dragingHandHolder.SetCurrentHandForDraging(selectedCards);
        // Disabling the colliders keeps the dragged cards from blocking the raycast made at
        // release.
        DisableColisionOnCards();
        if (!isPlayerAttacking)
        {
            // A defender drags one card, and the talon is told which card is being dragged.
            talonController.StartedDragingDefendCard(currentCard);
        }
    }

    void DisableColisionOnCards()
    {
        for (int i = 0; i < selectedCards.Count; i++)
        {
            selectedCards[i].GetComponent<BoxCollider>().enabled = false;
        }
    }

    void EnableColisionOnCards()
    {
        for (int i = 0; i < selectedCards.Count; i++)
        {
            selectedCards[i].GetComponent<BoxCollider>().enabled = true;
        }
    }

    /// <summary>
    /// Selection sort from the largest x to the smallest; with x values 1, 3, 2 the list becomes 3,
    /// 2, 1, and ties keep their earlier order.
    /// </summary>
    void SortByPosition()
    {
        List<Transform> newList = new List<Transform>();
        while (selectedCards.Count > 0)
        {
            int idx = 0;
            Transform card = selectedCards[0];
            for (int i = 1; i < selectedCards.Count; ++i)
            {
                Transform c = selectedCards[i];
                if (card.position.x < c.position.x)
                {
                    idx = i;
                    card = c;
                }
            }
            selectedCards.RemoveAt(idx);
            newList.Add(card);
        }
        selectedCards = newList;
    }    

    void CardClicked()
    {
        Debug.Log("CardClicked " + currentCard.name);
        // The holder toggles its own selection, and the new state decides whether the card is
        // added or removed.
        currentCard.GetComponent<CardInstanceHolder>().CardClicked();
        bool isSelected = currentCard.GetComponent<CardInstanceHolder>().IsSelected();
        if (isSelected)
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_SELECTED, 0);
            }
            int cardIdx = playerHandHolder.GetCardIndex(currentCard);
            if (localPlayer != null)
            {
                localPlayer.GetComponent<PlayerControllerDurak>().SendCardSelected(cardIdx);
            }
            selectedCards.Add(currentCard);
        }
        else
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DESELECTED, 0);
            }
            int cardIdx = playerHandHolder.GetCardIndex(currentCard);
            if (localPlayer != null)
            {
                localPlayer.GetComponent<PlayerControllerDurak>().SendCardDeselected(cardIdx);
            }
            selectedCards.Remove(currentCard);
        }
    }

    void CardDraged(string name)
    {
        Debug.Log("CardDragedTo " + name);

        bool dragSuccessful = CheckIfDragSuccessful(name);
        if (!dragSuccessful)
        {
            // A failed drag that ends below y = -3 counts as putting the cards back, so it plays
            // the deselect sound instead of the failure sound.
            if (dragingHandHolder.transform.position.y < -3f)
            {
                if (SoundManager.instance != null)
                {
                    SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DESELECTED, 0);
                }
            }
            else
            {
                if (SoundManager.instance != null)
                {
                    SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DRAG_NOT_SUCCESSFUL, 0);
                }
            }
            // The cards go back to the hand with their colliders turned on again.
            HandHolder.cardsAreInHand = true;
            ReturnCardsToHand();
            if (unselectLastCard)
            {
                unselectLastCard = false;
                // Only the card a drag added by itself is deselected; cards chosen before the drag
                // stay selected.
                lastCard.GetComponent<CardInstanceHolder>().DeselectCard();
                int cardIdx = playerHandHolder.GetCardIndex(lastCard);
                if (localPlayer != null)
                {
                    localPlayer.GetComponent<PlayerControllerDurak>().SendCardDeselected(cardIdx);
                }
                selectedCards.Remove(lastCard);
            }
        }
        else
        {
            unselectLastCard = false;
            if (selectedCards.Count == 1)
            {
                if (SoundManager.instance != null)
                {
                    SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_THROW, .3f);
                }
            }
            else
            {
                if (SoundManager.instance != null)
                {
                    SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DRAG_SUCCESSFUL, 0);
                }
            }
            // A successful drag takes the same path as a successful talon click: deselect, drop,
            // clear, refresh the hand, move the turn timer.
            numberOfConsecutivePenalties = 0;
            for (int i = 0; i < selectedCards.Count; i++)
            {
                if (selectedCards[i].GetComponent<CardInstanceHolder>().IsSelected())
                {
                    selectedCards[i].GetComponent<CardInstanceHolder>().DeselectCard();
                    int cardIdx = playerHandHolder.GetCardIndex(selectedCards[i]);
                    if (localPlayer != null)
                    {
                        localPlayer.GetComponent<PlayerControllerDurak>().SendCardDeselected(cardIdx);
                    }
                }
            }
            DropCards(name);
            selectedCards.RemoveRange(0, selectedCards.Count);
            playerHandHolder.HandChanged();
            HandHolder.cardsAreInHand = true;
            if (isPlayerAttacking)
            {
                GameplayTimeController.instance.EnemyStartedTurn();
            }
            else
            {
                if (talonController.CheckTake())
                {
                    GameplayTimeController.instance.PlayerStartedTurn();
                }
                else
                {
                    GameplayTimeController.instance.EnemyStartedTurn();
                }
            }
        }
    }

    bool CheckIfClickOnTalonSuccessful(string nameOfCard)
    {
        // An attack needs every selected card of one value, the enemy able to answer them all, and
        // that value already on the talon unless the talon is empty.
        if (isPlayerAttacking)
        {
            bool sameValue = CardsAreSameValue();
            bool lessThanDefender = CardsAreLessThenDefender();
            bool usedBefore = UsedCardsBefore();
            return (sameValue && lessThanDefender && usedBefore);
        }
        else
        {
            // The talon is prepared for the selected card before the click
            // position is checked against it.
            talonController.StartedDragingDefendCardWhenClick(selectedCards[0]);
            bool cardIsOk = CheckDefendingMoveWhenClick(nameOfCard);
            bool talonNotEmpty = TalonIsNotEmpty();
            bool playerIsDefending = true;
            // A defender may play only one card per move.
            if (selectedCards.Count > 1)
            {
                playerIsDefending = false;
                Debug.Log("defender ne moze da igra vise karata odjednom");
            }
            return (cardIsOk && playerIsDefending && talonNotEmpty);
        }
    }

    public bool CheckIfCardPlayable(Transform card)
    {
        if (isPlayerAttacking)
        {
            // Per-card check: as attacker the enemy must still hold cards and the card's value
            // must already be on the talon, or the talon must be empty.
            bool enemyHasCardsInHand = enemyHandHolder.transform.childCount != 0;
            bool usedBefore = UsedCardsBeforeCheck(card);
            return (enemyHasCardsInHand && usedBefore);
        }
        else
        {
            bool cardIsOk = talonController.CheckSingleDropDefendingCard(card);
            bool talonNotEmpty = TalonIsNotEmpty();
            return (cardIsOk && talonNotEmpty);
        }
    }

    bool CheckIfDragSuccessful(string nameOfCard)
    {
        // A drag released below y = -3 is treated as a return to the hand, whatever object lies
        // under it.
        if (dragingHandHolder.transform.position.y < -3f)
        {
            Debug.Log("hoce da vrati karte u ruku");
            return false;
        }

        if (isPlayerAttacking)
        {
            bool sameValue = CardsAreSameValue();
            bool lessThanDefender = CardsAreLessThenDefender();
            bool usedBefore = UsedCardsBefore();
            return (sameValue && lessThanDefender && usedBefore);
        }
        else
        {
            // The drop target is judged by the talon controller; nameOfCard is passed on but not
            // used in that check.
            bool cardIsOk = CheckDefendingMove(nameOfCard);
            bool talonNotEmpty = TalonIsNotEmpty();
            bool playerIsDefending = true;
            if (selectedCards.Count > 1)
            {
                playerIsDefending = false;
                Debug.Log("defender ne moze da igra vise karata odjednom");
            }
            return (cardIsOk && playerIsDefending && talonNotEmpty);
        }
    }

    bool TalonIsNotEmpty()
    {
        // Nonzero talon card count; a defender can't play, and a timed-out attacker passes instead
        // of dropping, only when the talon has cards.
        Hand allCardsOnTalon = talonController.ReturnAllCardsOnTalon();
        if (allCardsOnTalon.GetCardCount() == 0)
        {
            return false;
        }
        return true;
    }

    bool UsedCardsBeforeCheck(Transform cardInQuestion)
    {
        Hand allCardsOnTalon = talonController.ReturnAllCardsOnTalon();
        // An empty talon allows any value, which is how the first attack of a round is accepted.
        if (allCardsOnTalon.GetCardCount() == 0)
        {
            Debug.Log("talon je prazan");
            return true;
        }
        bool usedBefore = false;
        int cardValue = cardInQuestion.GetComponent<CardInstanceHolder>().ReturnValue();
        for (int i = 0; i < allCardsOnTalon.GetCardCount(); i++)
        {
            if (allCardsOnTalon.GetCard(i).value == cardValue)
            {
                Debug.Log("vec postoji taj value");
                usedBefore = true;
            }
        }
        return usedBefore;
    }

    bool UsedCardsBefore()
    {
        Hand allCardsOnTalon = talonController.ReturnAllCardsOnTalon();
        if (allCardsOnTalon.GetCardCount() == 0)
        {
            Debug.Log("talon je prazan");
            return true;
        }
        bool usedBefore = false;
        // Only the first selected card is compared; CardsAreSameValue makes the other selected
        // cards share its value.
        int cardValue = selectedCards[0].GetComponent<CardInstanceHolder>().ReturnValue();
        for (int i = 0; i < allCardsOnTalon.GetCardCount(); i++)
        {
            if (allCardsOnTalon.GetCard(i).value == cardValue)
            {
                Debug.Log("vec postoji taj value");
                usedBefore = true;
            }
        }
        Debug.Log("ne postoji taj value");
        return usedBefore;
    }

    bool CheckDefendingMoveWhenClick(string nameOfCard)
    {
        // Uses the world point of the last raycast, so it relies on the release raycast having
        // just run.
        bool valid = talonController.CheckDropingDefendingCardWhenClick(clickPositionIn3D);
        return valid;
    }

    bool CheckDefendingMove(string nameOfCard)
    {
        bool valid = talonController.CheckDropingDefendingCard();
        return valid;
    }

    bool CardsAreLessThenDefender()
    {
        Hand allCardsNotDefended = talonController.NotDefendedCards();
        int numberOfNotDefendedCards = allCardsNotDefended.GetCardCount();
        // The enemy must hold at least as many cards as will then lie undefended: with 3 cards in
        // hand, 2 undefended and 2 selected, 3 < 4 rejects the attack.
        if (enemyHandHolder.transform.childCount < selectedCards.Count + numberOfNotDefendedCards)
        {
            return false;
        }
        return true;
    }

    bool CardsAreSameValue()
    {
        // A single selected card always passes; the loop starts at the second card.
        int cardValue = selectedCards[0].GetComponent<CardInstanceHolder>().ReturnValue();
        for (int i = 1; i < selectedCards.Count; i++)
        {
            int curentCardValue = selectedCards[i].GetComponent<CardInstanceHolder>().ReturnValue();
            if (curentCardValue != cardValue)
            {
                Debug.Log("nisu sve karte iste");
                return false;
            }
        }
        Debug.Log("karte su iste");
        return true;
    }

    void ReturnCardsToHand()
    {
        Debug.Log("ReturnCardsToHand");
        // Collider restore must come before HandChanged so the returned cards can be pressed
        // again.
        EnableColisionOnCards();
        playerHandHolder.HandChanged();
    }

    void DropCardsWhenClicked(string nameDrop)
    {
        // A single card gets the delayed throw sound and several cards get the drag sound, as for
        // the enemy's plays.
        if (selectedCards.Count == 1)
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_THROW, .3f);
            }
        }
        else
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_DRAG_SUCCESSFUL, 0);
            }
        }
        if (isPlayerAttacking)
        {
            Debug.Log("spusta karte");
            Hand newhand = new Hand();
            // The selected cards are packed into a Hand to send the attack over the network, then
            // moved onto the talon.
            for (int i = 0; i < selectedCards.Count; i++)
            {
                Card currentCard = selectedCards[i].GetComponent<CardInstanceHolder>().ReturnCard();
                newhand.AddCard(currentCard);
            }
            if (localPlayer != null)
            {
                localPlayer.GetComponent<PlayerControllerDurak>().SendAttCards(newhand);
            }
            talonController.DropAttackingCards(selectedCards);
            bool passFlag = talonController.CheckPass();
            if (enemyClickedOnTake)
            {
                Debug.Log("ukljuci give dugme");
                SetPlayerButtons(3);
            }
            else if (passFlag)
            {
                Debug.Log("ukljuci pass dugme");
                SetPlayerButtons(1);
            }
            else
            {
                SetPlayerButtons(0);
            }

        }
        else
        {
            // The defending card is placed at the clicked world point instead of on a named drop
            // target.
            talonController.DropDefendingCardWhenClicked(selectedCards[0], clickPositionIn3D);
            bool takeFlag = talonController.CheckTake();
            if (playerClickedOnTake)
            {
                SetPlayerButtons(0);
            }
            else if (takeFlag)
            {
                Debug.Log("ukljuci take dugme");
                SetPlayerButtons(2);
            }
            else
            {
                SetPlayerButtons(0);
            }
        }
    }
    
    void DropCards(string nameDrop)
    {
        if (isPlayerAttacking)
        {
            Debug.Log("spusta karte");
            Hand newhand = new Hand();
            for (int i = 0; i < selectedCards.Count; i++)
            {
                Card currentCard = selectedCards[i].GetComponent<CardInstanceHolder>().ReturnCard();
                newhand.AddCard(currentCard);
            }
            if (localPlayer != null)
            {
                localPlayer.GetComponent<PlayerControllerDurak>().SendAttCards(newhand);
            }
            talonController.DropAttackingCards(selectedCards);
            bool passFlag = talonController.CheckPass();
            if (enemyClickedOnTake)
            {
                Debug.Log("ukljuci give dugme");
                SetPlayerButtons(3);
            }
            else if (passFlag)
            {
                Debug.Log("ukljuci pass dugme");
                SetPlayerButtons(1);
            }
            else
            {
                SetPlayerButtons(0);
            }

        }
        else
        {
            // A dragged defence places currentCard, the card the drag started on, at the target
            // named by the release raycast.
            talonController.DropDefendingCard(currentCard, nameDrop);
            bool takeFlag = talonController.CheckTake();
            if (playerClickedOnTake)
            {
                SetPlayerButtons(0);
            }
            else if (takeFlag)
            {
                Debug.Log("ukljuci take dugme");
                SetPlayerButtons(2);
            }
            else
            {
                SetPlayerButtons(0);
            }
        }
    }

    /// <summary>
    /// Holds the object name from the last "off" call; the "on" call works on this saved name and
    /// ignores its own argument.
    /// </summary>
    string pom = string.Empty;
    void AnimacijaDugmeta(string arg, int on)
    {
        if (on == 0)  //0 turn off
        {
            pom = arg;
            if (GameObject.Find(pom) != null && GameObject.Find(pom).GetComponent<Animator>() != null)
            {
                // GameObject.Find searches the scene on each call, and a missing object or
                // Animator is skipped without error.
                GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto", true);
            }

        }
        else  //1 turn on
        {
            if (GameObject.Find(pom) != null && GameObject.Find(pom).GetComponent<Animator>() != null)
            {
                GameObject.Find(pom).GetComponent<Animator>().SetBool("dugmePritisnuto", false);
            }
        }
    }

    Transform RaycastFunct2DCamera(Vector3 tach)
    {
        RaycastHit gdjeJeUdaren;
        Vector3 pomocna1 = tach;
        // The ray from the HUD camera checks hits up to 30 units away.
        Ray ray = HudCamera.ScreenPointToRay(pomocna1 + Vector3.forward * 4.71f);
        if (Physics.Raycast(ray, out gdjeJeUdaren, 30))
        {
            clickPositionIn3D = gdjeJeUdaren.point;
            return gdjeJeUdaren.transform;
        }
        // On a miss the controller's own transform is returned, so callers never get null and
        // clickPositionIn3D reads zero.
        clickPositionIn3D = Vector3.zero;
        return this.transform;
    }

    //ALL TIME ACTIONS
    public void TimeRanOut()
    {
        // Any drag or selection in progress is cancelled first so the automatic move starts from a
        // clean hand.
        ReturnForAutoMove();

        // Each timeout adds a penalty; a penalty loss is sent to the network controller without
        // making any move.
        if (CheckIsPenaltyGameOver())
        {
            Debug.Log("izgubio si jer si debil");
            localPlayer.GetComponent<PlayerControllerDurak>().ILostOnPenalties();
            return;
        }

        if (isPlayerAttacking)
        {
            // A timed-out attacker gives cards to an enemy who took, passes when the talon has
            // cards, and otherwise plays a card for the player.
            if (enemyClickedOnTake)
            {
                if (localPlayer != null)
                {
                    localPlayer.GetComponent<PlayerControllerDurak>().ClickedOnGive();
                }
            }
            else
            {
                if (TalonIsNotEmpty())
                {
                    if (localPlayer != null)
                    {
                        localPlayer.GetComponent<PlayerControllerDurak>().ClickedOnPass();
                    }
                }
                else
                {
                    DropFirstCard();
                }
            }
        }
        else
        {
            // A timed-out defender always takes.
            if (localPlayer != null)
            {
                localPlayer.GetComponent<PlayerControllerDurak>().ClickedOnTake();
            }
        }
    }

    public void PlayerChangedHandOrder(bool reorderBySuit)
    {
        if (localPlayer != null)
        {
            localPlayer.GetComponent<PlayerControllerDurak>().PlayerChangedHandOrder(reorderBySuit);
        }
    }

    bool CheckIsPenaltyGameOver()
    {
        // Loss on the third timeout in a row or on the fifth in total: timeouts, a move, then two
        // more timeouts give a total of 3 and a streak of 2, which is not yet a loss.
        numberOfPenalties++;
        numberOfConsecutivePenalties++;
        Debug.Log("numberOfPenalties: "+ numberOfPenalties);
        Debug.Log("numberOfConsecutivePenalties: "+numberOfConsecutivePenalties);
        if (numberOfConsecutivePenalties == 3 || numberOfPenalties > 4)
        {
            return true;
        }
        return false;
    }

    void ReturnForAutoMove()
    {
        // Stops the dragging holder before the cards go back to the hand.
        dragingHandHolder.StopDraging();

        HandHolder.cardsAreInHand = true;
        ReturnCardsToHand();
        if (unselectLastCard)
        {
            unselectLastCard = false;
        }
        for (int i = 0; i < selectedCards.Count; i++)
        {
            if (selectedCards[i].GetComponent<CardInstanceHolder>().IsSelected())
            {
                selectedCards[i].GetComponent<CardInstanceHolder>().DeselectCard();
                int cardIdx = playerHandHolder.GetCardIndex(selectedCards[i]);
                if (localPlayer != null)
                {
                    localPlayer.GetComponent<PlayerControllerDurak>().SendCardDeselected(cardIdx);
                }
            }
        }
        // Unlike a failed drag, a timeout deselects and drops every selected card.
        selectedCards.RemoveRange(0, selectedCards.Count);
        thereWasDraging = false;
        startedDraging = false;
        isUserHoldingCard = false;
    }

    void DropFirstCard()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.CARD_THROW, .3f);
        }
        // The flag makes the next matching mouse release only clear it instead of clicking a card.
        playedAutoMove = true;
        selectedCards.RemoveRange(0, selectedCards.Count);
        // The automatic play takes the first child of the player's hand holder; the hand must not
        // be empty.
        Transform randCardTransform = playerHandHolder.transform.GetChild(0);
        selectedCards.Add(randCardTransform);
        // DropCards receives this object's name as the target, which the attacking branch does not
        // use.
        DropCards(this.name);
        for (int i = 0; i < selectedCards.Count; i++)
        {
            if (selectedCards[i].GetComponent<CardInstanceHolder>().IsSelected())
            {
                selectedCards[i].GetComponent<CardInstanceHolder>().DeselectCard();
                int cardIdx = playerHandHolder.GetCardIndex(selectedCards[i]);
                if (localPlayer != null)
                {
                    localPlayer.GetComponent<PlayerControllerDurak>().SendCardDeselected(cardIdx);
                }
            }
        }
        // The same cleanup as after a player's drop, so the hand and turn timer end in the same
        // state.
        selectedCards.RemoveRange(0, selectedCards.Count);
        playerHandHolder.HandChanged();
        HandHolder.cardsAreInHand = true;
        if (isPlayerAttacking)
        {
            GameplayTimeController.instance.EnemyStartedTurn();
        }
        else
        {
            if (talonController.CheckTake())
            {
                GameplayTimeController.instance.PlayerStartedTurn();
            }
            else
            {
                GameplayTimeController.instance.EnemyStartedTurn();
            }
        }
    }
}

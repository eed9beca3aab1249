/*
 * Scripts the tutorial as a timed chain of steps. Each method shows or hides indexed stepObjects
 * and cardEffectObjects, calls into TutorialCardManager or TutorialTalonController, and schedules
 * the next step with Invoke. Player actions come in through public methods such as
 * PlayerDroptedFirstCard, called from TutorialCardManager.CardDraged, and Give1Clicked or
 * Pass2Clicked, and most of them log a custom event. Up to CardsAddedToPlayer, currentTutorialStep
 * guards the chain: a step runs only if the previous one set the expected state, and otherwise it
 * just logs. From PlayerDefendsWith10Pik on, methods are unguarded, and their order rests only on
 * Invoke delays and on which card TutorialCardManager has armed.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialFlowControll : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; TutorialCardManager.InitializeGameplay calls through it from its Start
    /// coroutine.
    /// </summary>
    public static TutorialFlowControll instance;
    /// <summary>
    /// Starts at Initialize, the enum's default, unless the Inspector sets it; it is only ever
    /// compared for equality.
    /// </summary>
    public TutorialSteps currentTutorialStep;

    /// <summary>
    /// Addressed by fixed indices up to 23, so the list needs at least 24 entries.
    /// cardEffectObjects is addressed up to index 8.
    /// </summary>
    public List<GameObject> stepObjects; //assets
    public List<GameObject> cardEffectObjects; //assets
    public List<GameObject> handObjects; //assets
    public GameObject quitTutorialDialog;
    /// <summary>
    /// PulTrumpOut sets its selected bool at 1 s, and FinishShowingTrump clears it at 5 s.
    /// </summary>
    public Animator adutAnimator;
    public GameObject give1button;
    public GameObject give2button;
    public GameObject pass2button;
    public GameObject winloseDialog;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Music plays only when a SoundManager exists.
    /// </summary>
    private void Start()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlayMusic(1);
        }
        CustomEventsController.instance.TutorialStarted();
    }

    /// <summary>
    /// Skips logging when no CustomEventsController is present.
    /// </summary>
    public void LogCustomEvent(CustomEventNames eventName)
    {
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }

    private void Update()
    {
        // Escape toggles the quit dialog, closing it through its Dialogs component when it is
        // already shown.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (quitTutorialDialog.activeInHierarchy)
            {
                quitTutorialDialog.GetComponent<Dialogs>().CloseDialog();
            }
            else
            {
                quitTutorialDialog.SetActive(true);
            }
        }
    }

    public void InitialDealingStarted()
    {
        // Logged before the state check, so the event is recorded even when the step is out of
        // order.
        LogCustomEvent(CustomEventNames.Tutorial_Step_01_Started);
        if (currentTutorialStep == TutorialSteps.Initialize)
        {
            currentTutorialStep = TutorialSteps.DealingCardsFirstTime;
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    /// <summary>
    /// Called from TutorialCardManager after the intro texts. It starts the trump display, raising
    /// the animator flag at 1 s, and FinishShowingTrump ends the step at 5 s.
    /// </summary>
    public void InitialCardsDealt()
    {
        if (currentTutorialStep == TutorialSteps.DealingCardsFirstTime)
        {
            currentTutorialStep = TutorialSteps.ShowingTrump;
            Invoke("FinishShowingTrump", 5f);
            stepObjects[0].SetActive(true);
            cardEffectObjects[0].SetActive(true);
            Invoke("PulTrumpOut", 1f);
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    void PulTrumpOut()
    {
        adutAnimator.SetBool("selected", true);
    }

    /// <summary>
    /// Both follow-ups are scheduled together: the drop at +3 s, and at +6 s a check that expects
    /// EmmaDroppingFirstCard, leaving 3 s between them.
    /// </summary>
    void FinishShowingTrump()
    {
        if (currentTutorialStep == TutorialSteps.ShowingTrump)
        {
            currentTutorialStep = TutorialSteps.EmmaDroppingFirstCard;
            cardEffectObjects[0].SetActive(false);
            stepObjects[0].SetActive(false);
            stepObjects[1].SetActive(true);
            //neka emma dropuje kartu
            Invoke("EmmaDropFirstCard", 3f);
            //cekam da se zavrsi emma animacija dropovanja karte
            Invoke("EmmaDroptFirstCard", 6f);
            adutAnimator.SetBool("selected", false);
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    /// <summary>
    /// Not guarded. It swaps the bubble and has TutorialCardManager move the opponent's card and
    /// arm the Jack of Diamonds.
    /// </summary>
    void EmmaDropFirstCard()
    {
        stepObjects[1].SetActive(false);
        stepObjects[17].SetActive(true);
        TutorialCardManager.instance.EmmaDropFirstCard();
    }

    void EmmaDroptFirstCard()
    {
        if (currentTutorialStep == TutorialSteps.EmmaDroppingFirstCard)
        {
            currentTutorialStep = TutorialSteps.EmmaDroptFirstCard;
            stepObjects[17].SetActive(false);
            stepObjects[2].SetActive(true);
            cardEffectObjects[1].SetActive(true);
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    /// <summary>
    /// Reached when the Jack of Diamonds is played. The talon is cleared at +2 s, and
    /// CardsDissmissed checks the state at +4 s.
    /// </summary>
    public void PlayerDroptedFirstCard()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_02_Drop_Jack_Diamond);
        if (currentTutorialStep == TutorialSteps.EmmaDroptFirstCard)
        {
            currentTutorialStep = TutorialSteps.PlayerDroptedFirstCard;
            stepObjects[2].SetActive(false);
            Invoke("DissmissCards", 2f);
            Invoke("CardsDissmissed", 4f);
            stepObjects[3].SetActive(true);
            cardEffectObjects[1].SetActive(false);
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    void DissmissCards()
    {
        TutorialTalonController.instance.DismissCardsOnTalon();    
    }

    /// <summary>
    /// Deals one card to each hand. SecondDealingFinished follows 5 s later, and YouAttack 3 s
    /// after that, so the King of Hearts becomes playable 4 + 5 + 3 = 12 s after the Jack drop.
    /// </summary>
    void CardsDissmissed()
    {
        if (currentTutorialStep == TutorialSteps.PlayerDroptedFirstCard)
        {
            currentTutorialStep = TutorialSteps.CardsDissmissed;
            stepObjects[3].SetActive(false);
            stepObjects[4].SetActive(true);
            TutorialCardManager.instance.DealTwoNewCards();
            Invoke("SecondDealingFinished", 5f);
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    public void SecondDealingFinished()
    {
        if (currentTutorialStep == TutorialSteps.CardsDissmissed)
        {
            currentTutorialStep = TutorialSteps.DealingCardsSecondTimeFinished;
            stepObjects[4].SetActive(false);
            stepObjects[18].SetActive(true);
            Invoke("YouAttack", 3f);
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    void YouAttack()
    {
        stepObjects[18].SetActive(false);
        stepObjects[5].SetActive(true);
        cardEffectObjects[2].SetActive(true);
        TutorialCardManager.instance.WaitDropSecondCardCard();
    }

    /// <summary>
    /// After the King of Hearts drop, AskIfRemember runs at +2 s, the opponent drops at +5 s, and
    /// the state reaches EmmaDroptSecondCard at +8 s.
    /// </summary>
    public void PlayedDroptedSecondCard()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_03_Drop_King_Hearts);
        if (currentTutorialStep == TutorialSteps.DealingCardsSecondTimeFinished)
        {
            currentTutorialStep = TutorialSteps.PlayedDroptedSecondCard;
            Invoke("AskIfRemember", 2f);
            stepObjects[5].SetActive(false);
            cardEffectObjects[2].SetActive(false);
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    void AskIfRemember()
    {
        stepObjects[6].SetActive(true);
        Invoke("EmmaDropSecondCard", 3f);
        //pravi se 3 sekunde pauze
    }

    void EmmaDropSecondCard()
    {
        stepObjects[6].SetActive(false);
        stepObjects[7].SetActive(true);
        TutorialCardManager.instance.EmmaDropSecondCard();
        Invoke("EmmaDroptSecondCard", 3f);
    }

    void EmmaDroptSecondCard()
    {
        if (currentTutorialStep == TutorialSteps.PlayedDroptedSecondCard)
        {
            currentTutorialStep = TutorialSteps.EmmaDroptSecondCard;
            stepObjects[7].SetActive(false);
            stepObjects[8].SetActive(true);

        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    /// <summary>
    /// Expects EmmaDroptSecondCard, which is set at the same 3 s mark at which TutorialCardManager
    /// shows the pass button.
    /// </summary>
    public void PlayerClickedPass()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_04_Pass_Clicked);
        if (currentTutorialStep == TutorialSteps.EmmaDroptSecondCard)
        {
            currentTutorialStep = TutorialSteps.PlayerClickedPass;
            Invoke("AfterPassBubble", 2f);
            stepObjects[8].SetActive(false);
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    /// <summary>
    /// Not guarded. It runs 2 s after the pass, has the opponent drop its third card, and checks
    /// the state 2 s later, when the take button also appears.
    /// </summary>
    void AfterPassBubble()
    {
        Invoke("EmmaDroptedThirdCard", 2f);
        stepObjects[9].SetActive(false);
        stepObjects[10].SetActive(true);
        TutorialCardManager.instance.EmmaDropThirdCard();
    }

    void EmmaDroptedThirdCard()
    {
        if (currentTutorialStep == TutorialSteps.PlayerClickedPass)
        {
            currentTutorialStep = TutorialSteps.EmmaDroptedThirdCard;
            stepObjects[10].SetActive(false);
            stepObjects[11].SetActive(true);
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    /// <summary>
    /// Moves every talon card into the player's hand; CardsAddedToPlayer runs 2 s later.
    /// </summary>
    public void PlayerClickedTake()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_05_Take_Clicked);
        if (currentTutorialStep == TutorialSteps.EmmaDroptedThirdCard)
        {
            currentTutorialStep = TutorialSteps.PlayerClickedTake;
            Invoke("CardsAddedToPlayer", 2f);
            stepObjects[11].SetActive(false);
            TutorialTalonController.instance.TransferAllCardsToPlayer();
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    /// <summary>
    /// Calls TutorialCardManager.EmmaAttacksWith7Pik at once and this class's EmmaAttacksWith7Pik 2
    /// s later. Invoke resolves the name on this component, so the delayed call only shows the
    /// bubble and effect. This is the last state the chain records.
    /// </summary>
    void CardsAddedToPlayer()
    {
        if (currentTutorialStep == TutorialSteps.PlayerClickedTake)
        {
            currentTutorialStep = TutorialSteps.CardsAddedToPlayer;
            Invoke("EmmaAttacksWith7Pik", 2f);
            TutorialCardManager.instance.EmmaAttacksWith7Pik();
        }
        else
        {
            Debug.Log("Greska u koraku");
        }
    }

    void EmmaAttacksWith7Pik()
    {
        stepObjects[12].SetActive(true);
        cardEffectObjects[3].SetActive(true);
    }

    /// <summary>
    /// The first unguarded player callback; currentTutorialStep stays at CardsAddedToPlayer from
    /// here to the end.
    /// </summary>
    public void PlayerDefendsWith10Pik()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_06_Drop_10_Spades);
        stepObjects[12].SetActive(false);
        cardEffectObjects[3].SetActive(false);
        Invoke("PlayerReadyToAttackWith12Pik", 2f);
    }

    /// <summary>
    /// Arms the Jack of Spades and clears the talon in the same frame.
    /// </summary>
    void PlayerReadyToAttackWith12Pik()
    {
        TutorialCardManager.instance.PlayerToPlay12Pik();
        TutorialTalonController.instance.DismissCardsOnTalon();
        stepObjects[13].SetActive(true);
        cardEffectObjects[4].SetActive(true);
    }

    public void PlayerAttackedWith12Pik()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_07_Drop_Jack_Spades);
        stepObjects[13].SetActive(false);
        cardEffectObjects[4].SetActive(false);
        stepObjects[20].SetActive(true);
        // The first give button appears 4 s after the Jack of Spades drop.
        Invoke("Give12Pik", 4f);
    }

    public void Give12Pik()
    {
        stepObjects[20].SetActive(false);
        give1button.SetActive(true);
    }

    public void Give1Clicked()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_08_Give_Clicked);
        give1button.SetActive(false);
        EmmaTakesCards();
    }

    /// <summary>
    /// Moves the talon to the opponent, then arms the Queen of Spades 2 s later; EmmaTakesCards2
    /// does the same for the 10 of Hearts.
    /// </summary>
    void EmmaTakesCards()
    {
        TutorialTalonController.instance.TransferAllCardsToEmma();
        Invoke("PlayerReadyToAttackWith13Pik", 2f);
    }

    void PlayerReadyToAttackWith13Pik()
    {
        TutorialCardManager.instance.PlayerToPlay13Pik();
        TutorialTalonController.instance.DismissCardsOnTalon();
        stepObjects[14].SetActive(true);
        cardEffectObjects[5].SetActive(true);
    }

    public void PlayerAttackedWith13Pik()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_09_Drop_Queen_Spades);
        stepObjects[14].SetActive(false);
        cardEffectObjects[5].SetActive(false);
        Invoke("Give13Pik", 1f);
    }

    public void Give13Pik()
    {
        give2button.SetActive(true);
    }

    public void Give2Clicked()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_10_Give_Clicked);
        give2button.SetActive(false);
        EmmaTakesCards2();
    }

    void EmmaTakesCards2()
    {
        TutorialTalonController.instance.TransferAllCardsToEmma();
        Invoke("PlayerReadyToAttackWith10Hearth", 2f);
    }


    void PlayerReadyToAttackWith10Hearth()
    {
        TutorialCardManager.instance.PlayerToPlay10Hearth();
        TutorialTalonController.instance.DismissCardsOnTalon();
        stepObjects[15].SetActive(true);
        cardEffectObjects[6].SetActive(true);

    }
    public void PlayerAttackedWith10Hearth()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_11_Drop_10_Hearts);
        stepObjects[15].SetActive(false);
        // Shown until EmmaDelay7Hearth hides it 4 s later, when the opponent defends into talon
        // slot 0.
        stepObjects[9].SetActive(true);
        cardEffectObjects[6].SetActive(false);

        Invoke("EmmaDelay7Hearth",4f);
    }
    private void EmmaDelay7Hearth()
    {
        stepObjects[9].SetActive(false);
        TutorialCardManager.instance.EmmaDefendsWith7Trump();
        Invoke("EmmaDefendedFrom10Hearth",2f);
    }
    /// <summary>
    /// Arms the 7 of Hearts 2 s after the opponent's defence.
    /// </summary>
    public void EmmaDefendedFrom10Hearth()
    {
        TutorialCardManager.instance.PlayerToPlay7Hearth();
        stepObjects[16].SetActive(true);
        stepObjects[21].SetActive(true);
        cardEffectObjects[7].SetActive(true);

    }
    public void PlayerAttackedWith7Hearth()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_12_Drop_7_Hearts);
        stepObjects[16].SetActive(false);
        stepObjects[21].SetActive(false);
        cardEffectObjects[7].SetActive(false);

        // The opponent answers with the Ace of Hearts into slot 1 at +2 s, and pass2button appears
        // 1 s after that.
        Invoke("EmmaDelay10Hearth", 2f);
    }

    void EmmaDelay10Hearth()
    {
        TutorialCardManager.instance.EmmaDefendsWithAceHearth();
        Invoke("ShowPass2", 1f);
    }

    void ShowPass2()
    {
        pass2button.SetActive(true);
    }

    public void Pass2Clicked()
    {
        LogCustomEvent(CustomEventNames.Tutorial_Step_13_Pass_Clicked);
        pass2button.SetActive(false);
        EmmaDefendedFrom7Hearth();
    }

    /// <summary>
    /// Clears the talon. The opponent attacks 3 s later, and the Ace of Diamonds becomes playable 2
    /// s after that.
    /// </summary>
    void EmmaDefendedFrom7Hearth()
    {
        TutorialTalonController.instance.DismissCardsOnTalon();
        Invoke("EmmaAttackedWith8Diamond", 3f);
    }

    public void EmmaAttackedWith8Diamond()
    {
        TutorialCardManager.instance.EmmaAttackedWith8Diamond();
        Invoke("PlayerToDefendWithAceDiamond", 2f);
        stepObjects[22].SetActive(true);
    }

    void PlayerToDefendWithAceDiamond()
    {
        cardEffectObjects[8].SetActive(true);
        TutorialCardManager.instance.PlayerToFinishTheGame();
    }

    /// <summary>
    /// Reached when the Ace of Diamonds is played. The talon is cleared at +4 s, and the win dialog
    /// shows at +6 s.
    /// </summary>
    public void PlayerDefendedWithAceDiamondGameOver()
    {
        stepObjects[22].SetActive(false);
        stepObjects[23].SetActive(true);
        LogCustomEvent(CustomEventNames.Tutorial_Step_14_Drop_Ace_Diamond);
        cardEffectObjects[8].SetActive(false);
        Invoke("DissmissCardsAndWin", 4f);
    }

    void DissmissCardsAndWin()
    {
        stepObjects[23].SetActive(false);
        TutorialTalonController.instance.DismissCardsOnTalon();
        Invoke("ShowWinDialog", 2f);
    }

    void ShowWinDialog()
    {
        // The finish is logged twice, once through LogEventOnAppsFlyer and once through
        // LogCustomEvent, before the tutorial is marked completed.
        CustomEventsController.instance.LogEventOnAppsFlyer(CustomEventNames.Tutorial_Step_15_Finished.ToString());
        LogCustomEvent(CustomEventNames.Tutorial_Step_15_Finished);
        winloseDialog.SetActive(true);
        CustomEventsController.instance.TutorialCompleted();
    }

    /// <summary>
    /// Values are compared only for equality, never by order. No members exist beyond
    /// CardsAddedToPlayer, since later methods do not track state.
    /// </summary>
    public enum TutorialSteps
    {
        Initialize,
        DealingCardsFirstTime,
        ShowingTrump,
        EmmaDroppingFirstCard,
        EmmaDroptFirstCard,
        PlayerDroptedFirstCard,
        CardsDissmissed,
        DealingCardsSecondTimeFinished,
        PlayedDroptedSecondCard,
        EmmaDroptSecondCard,
        PlayerClickedPass,
        EmmaDroptedThirdCard,
        PlayerClickedTake,
        CardsAddedToPlayer,
    }
}

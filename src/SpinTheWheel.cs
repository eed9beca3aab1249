/*
 * Runs the lucky-spin wheel screen. Enabling it fills every field with a reward from the active
 * price range and starts spinning. FixedUpdate speeds up the wheel's animator toward maximumSpeed;
 * after a stop, from the player or the automatic timer, it slows the wheel and halts it in the
 * middle of a 15-degree field. The stopped angle picks one of 24 reward holders, and collecting
 * pays that field's coins or diamonds and then offers a video-based respin or exit. The exit
 * button and the Escape key share the same rules, so exiting through them first stops the wheel or
 * collects a pending reward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpinTheWheel : MonoBehaviour
{
    /// <summary>
    /// Assigned on each enable.
    /// </summary>
    public static SpinTheWheel instance = null;

    public SpinRewardHolder[] rewardHolders;
    public PricesSettingsSO activeRates;
    public GameObject[] stateButtons;
    public GameObject closeButton;

    bool stopClicked = false;

    public Animator wheelPivotAnimator;
    public Animator wheelPivotParentAnimator;
    /// <summary>
    /// isSpinning drives the FixedUpdate loop and wheelIsSpinning the exit logic; both are cleared
    /// together once the wheel halts.
    /// </summary>
    bool isSpinning = true;

    public float maximumSpeed = 4.0f;
    /// <summary>
    /// Rerolled to 0.4-0.7 per spin and used as both acceleration and braking rate, in animator
    /// speed per second.
    /// </summary>
    public float decelarationStep = 2.0f;
    bool stopReturning = false;

    public static bool spinScreenActive = false;

    bool wheelIsSpinning = true;

    public FirebaseConfigSO firebaseConfig;

    public LampsSpinTheWheel lampcontroller;

    bool shouldCollect = false;
    /// <summary>
    /// True for the two seconds between starting a spin and enabling the stop button; exit attempts
    /// are ignored meanwhile.
    /// </summary>
    bool isStartingWheel = false;
    public float rest = 0;

    [Header("Collect animation")]
    public Animator balanceWrapAnimator;
    public GameObject rewardParticle;
    

    public void LogCustomEvent(CustomEventNames eventName)
    {       
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }

    void OnEnable()
    {
        rewardParticle.SetActive(false);
        instance = this;
        spinScreenActive = true;
        // Rates are fetched before SetRewards, which draws every field's amount from them.
        activeRates=PricesController.instance.GetActivePriceRange();
        SetRewards();
        StartTheWheel();
    }

    public void ExitButtonClicked()
    {
        TryExiting();
    }
       
    void TryExiting()
    {
        if (isStartingWheel==true)
        {
            return;
        }

        // While spinning, exit acts as the stop button, and once stop is pressed it does nothing
        // until the wheel halts; after the halt it collects a pending reward instead of leaving.
        if (wheelIsSpinning == true)
        {
            if (stopClicked == true)
            {
            }
            else
            {
                StopTheWheelClicked();
            }
        }
        else
        {            
            if (shouldCollect == true)
            {
                CollectClicked();
            }
            else
            {
                MainSceneFlowControll.instance.ShowMainScreen();
            }
        }
    }

    private void SetRewards()
    {
        // Each holder gets a type from DecideRewardType and an amount drawn for that type, so
        // rewards are rerolled every time the screen is enabled.
        for (int i = 0; i < rewardHolders.Length; i++)
        {
            int type = DecideRewardType(i);
            int amount = DecideAmount(type);

            rewardHolders[i].SetReward(amount, type);
        }
    }

    private int DecideRewardType(int field)
    {
        int rand = 0;

        return rand;
    }

    private int DecideAmount(int type)
    {
        int rand = 0;
        // Type 0 is coins and any other type diamonds, matching SetFinalReward.
        if (type == 0)
        {
            rand = activeRates.ReturnCoinsSpinReward();
        }
        else
        {
            rand = activeRates.ReturnDiamondsSpinReward();
        }

        return rand;
    }

    private void StartTheWheel()
    {
        wheelIsSpinning = true;
        lampcontroller.StartSpinning();
        decelarationStep = Random.Range(0.4f, 0.7f);
        
        isSpinning = true;

        stopClicked = false;
        // Speed 0 makes FixedUpdate ramp the wheel up from rest.
        wheelPivotAnimator.speed = 0.0f;

        wheelPivotAnimator.gameObject.SetActive(true);

        SetButtonState(3);
        // Stop becomes available after two seconds, and EnableStop then schedules an automatic
        // stop five seconds later.
        Invoke("EnableStop", 2);

        isStartingWheel = true;
    }

    public void SpinAgainClicked()
    {
            MainSceneFlowControll.instance.ShowPreSpinDialog();
    }
    
    void StartVideoForSpin()
    {
        if (Communication.instance != null)
        {
            Communication.instance.ShowVideoAds("spin_again");
        }
    }

    public void VideoWatchedForSpin()
    {
        LuckySpinVideoController.instance.VideoWatchedForSpin();
        RestartTheWheel();
    }

    /// <summary>
    /// Same as StartTheWheel except that the pivot object is not reactivated and rewards are not
    /// rerolled.
    /// </summary>
    private void RestartTheWheel()
    {
        wheelIsSpinning = true;
        lampcontroller.StartSpinning();
        decelarationStep = Random.Range(0.4f, 0.7f);

        isSpinning = true;       

        stopClicked = false;
        wheelPivotAnimator.speed = 0.0f;
        SetButtonState(3);
        Invoke("EnableStop", 2);
        isStartingWheel = true;
    }

    private void EnableStop()
    {
        isStartingWheel = false;
        SetButtonState(2);
        Invoke("StopAutomaticly",5);
    }

    private void StopAutomaticly()
    {
        // Sets the flag only; FixedUpdate sees it on its next step and starts braking.
        stopClicked = true;
        SetButtonState(3);
    }

    void OnDisable()
    {
        spinScreenActive = false;
        wheelPivotAnimator.gameObject.SetActive(false);

        // Stopping the animation and hiding the balance panel here keeps an interrupted collect
        // from leaving the panel visible.
        StopCoroutine("CollectAnimation");

        if (balanceWrapAnimator != null)
        {
            balanceWrapAnimator.gameObject.SetActive(false);
        }

    }
    void FixedUpdate()
    {
        if (isSpinning == true)
        {
            if (stopClicked == true)
            {
                if (wheelPivotAnimator.speed <= 0.0f)
                {
                    isSpinning = false;
                    WheelDidStop();
                }
                else
                {
                    // Below 0.09 the speed is held, and the wheel creeps until the angle's
                    // remainder within its 15-degree field is within 0.1 of 7.5, putting the pin
                    // mid-field. Speed is then zeroed, and the next step reports the stop.
                    if (wheelPivotAnimator.speed < 0.09f)
                    {
                        rest = wheelPivotAnimator.transform.localEulerAngles.z % 15;
                        if (Mathf.Abs(rest - 7.5f) < 0.1f)
                        {
                            Debug.Log("nula");
                            wheelPivotAnimator.speed = 0;
                        }
                    }
                    else
                    {
                        // Example: with a step of 0.5 and the automatic stop seven seconds after
                        // the start, speed has reached 3.5, so braking to 0.09 takes about 6.8
                        // seconds.
                        wheelPivotAnimator.speed -= decelarationStep * Time.deltaTime;
                    }
                }

            }
            else
            {
                if (wheelPivotAnimator.speed < maximumSpeed)
                {
                    // Speed rises from the moment the spin starts; the final step may go slightly
                    // past maximumSpeed.
                    wheelPivotAnimator.speed += decelarationStep * Time.deltaTime;
                }
            }


        }
    }

    public void StopTheWheelClicked()
    {
        LogCustomEvent(CustomEventNames.lucky_spin_stop);
        stopClicked = true;
        SetButtonState(3);
        // Cancelling keeps the pending automatic stop from firing after the player's own stop.
        CancelInvoke("StopAutomaticly");        
    }

    private void Update()
    {
        // Escape is ignored while the native fullscreen flag is set.
        if (Input.GetKeyUp(KeyCode.Escape) && Constants.nativeFullscreenShown==false)
        {
            TryExiting();
        }
    }

    private void SetButtonState(int state)
    {
        // The close button shows only for states 0 and 1, and each state turns on only the
        // matching entry of stateButtons.
        if (state == 0 || state == 1)
        {
            closeButton.SetActive(true);
        }
        else
        {
            closeButton.SetActive(false);
        }

        for (int i = 0; i < stateButtons.Length; i++)
        {
            if (i == state)
            {
                stateButtons[i].SetActive(true);
            }
            else
            {
                stateButtons[i].SetActive(false);
            }
        }
    }

    private void WheelDidStop()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.WHEEL_STOPED, 0);
        }
        
        lampcontroller.WheelStopped();

        wheelIsSpinning = false;

        isSpinning = false;
        Debug.Log("WheelDidStop");
        // Marks a reward as pending, which makes exit collect it.
        shouldCollect = true;
        SetButtonState(4);
    }

    public void CollectClicked()
    {
        LogCustomEvent(CustomEventNames.lucky_spin_collect);
        StartCoroutine("CollectAnimation");

        bool shouldShowVideoAdsButton = true;

        // A free spin is consumed and always gets state 0; otherwise state 0 needs a ready video
        // ad and a non-buyer, else state 1.
        if (LuckySpinVideoController.isFreeSpin==true)
        {
            LuckySpinVideoController.isFreeSpin = false;
        }
        else
        {            
            shouldShowVideoAdsButton = Constants.hasVideoAdsReady && firebaseConfig.IsBuyer()==false;            
            LuckySpinVideoController.didWatchVideo = true;
        }

        // Cleared before paying out, so a later exit goes to the main screen instead of paying
        // again.
        shouldCollect = false;

        if (shouldShowVideoAdsButton==true)
        {
            SetButtonState(0);
        }
        else
        {
            SetButtonState(1);
        }

        int winningField = GetWinningField();
        SetFinalReward(winningField);

    }

    IEnumerator CollectAnimation()
    {
        // Timeline: the balance panel appears at once, the particle and coin sound after one
        // second, the hide trigger after two, and the panel goes off after four.
        balanceWrapAnimator.gameObject.SetActive(true);

        yield return new WaitForSeconds(1.0f);
        rewardParticle.SetActive(true);
        if (SoundManager.instance!=null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.COLLECT_COINS, 0);
        }
        
        yield return new WaitForSeconds(1.0f);
        balanceWrapAnimator.SetTrigger("Hide");
        yield return new WaitForSeconds(2.0f);

        balanceWrapAnimator.gameObject.SetActive(false);
    }

    private int GetWinningField()
    {
        // Maps the stopped angle to one of 24 fields counting downward; integer division truncates
        // toward zero. Example: z 97.5 gives angle 112, 112 / -15 = -7, field 16; z 352.5 gives
        // 367, then -24, then -1, wrapped to 23.
        int angle= (int)wheelPivotAnimator.transform.localEulerAngles.z+15;

        int field = ((angle / -15)+23);
        if (field < 0)
        {
            field += 24;
        }
        Debug.Log("polje na koje je stao je: " + field+"angle: "+angle);
        return field;
    }

    void SetFinalReward(int winningField)
    {       
        // rewardHolders must hold 24 entries so that every field index is valid.
        int type = rewardHolders[winningField].GetRewardType();
        int amount = rewardHolders[winningField].GetAmount();
        
        if (type == 0)
        {
            if (CurrencyController.instance != null)
            {
                CurrencyController.instance.IncreaseNumberOfCoins(amount);
            }
        }
        else
        {
            if (CurrencyController.instance != null)
            {
                CurrencyController.instance.IncreaseNumberOfDiamonds(amount);
            }
        }
    }
}

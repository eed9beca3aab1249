/*
 * Runs the turn clocks for the player and the enemy, updates their progress helpers and reports
 * time-outs. Callers switch turns with PlayerStartedTurn, EnemyStartedTurn and BetweenTurns, and
 * each of these resets both clocks. Update then advances whichever side is active. GameFinished
 * sets a flag that makes the other methods return early. While the player's turn is active, time
 * spent with the application paused is added to the player's clock when it resumes.
 */
using UnityEngine;
using UnityEngine.UI;



public class GameplayTimeController : MonoBehaviour {

    public static GameplayTimeController instance;

    public Text playerTimeText;
    public Text enemyTimeText;

    private float currentTimePlayer;
    private float currentTimeEnemy;

    private bool playerTurnActive=false;
    private bool enemyTurnActive = false;
    public float turnLength = 13;

    public TimeProgressHelper playerTimeHelper,enemyTimeHelper;



    private bool alertActive = false;
    public Animator playerTimeAlertAnimator;

    public HandHolder playerHandHolder;

    private bool gameIsFinished = false;
    

    private float timeOfPause;

    public float maxTimeBeforeGameOver = 17;

    private bool timeSoundActive = false;

    void Awake()
    {
        // Global access point, assigned in Awake.
        instance = this;
    }
    void Start () {
        // Runs BetweenTurns 0.01 seconds after Start rather than directly inside it, which hides
        // both progress helpers at the start.
        Invoke("BetweenTurns", 0.01f);
	}

    public void GameFinished()
    {
        gameIsFinished = true;
        if (SoundManager.instance != null)
        {
            SoundManager.instance.StopSound(SoundType.TIME_RUNNING_OUT);
        }
        playerTurnActive = false;
        enemyTurnActive = false;
        // Clearing both turn flags and both clocks also leaves Update with nothing to advance.
        currentTimeEnemy = 0;
        currentTimePlayer = 0;
        playerTimeHelper.gameObject.SetActive(false);
        enemyTimeHelper.gameObject.SetActive(false);
    }

    public void PlayerStartedTurn()
    {
        if (gameIsFinished)
            return;

        if (SoundManager.instance != null)
        {
            SoundManager.instance.StopSound(SoundType.TIME_RUNNING_OUT);
        }
        timeSoundActive = false;
        playerHandHolder.EnableCardsEffect();
        Debug.Log("PlayerStartedTurn");
        enemyTurnActive = false;
        // Both clocks restart at zero on every turn change, so no time carries over between turns.
        currentTimePlayer = 0;
        currentTimeEnemy = 0;
        TurnPlayerProgress(true);
        playerTurnActive = true;
    }
    public void EnemyStartedTurn()
    {
        if (gameIsFinished)
            return;

        if (SoundManager.instance != null)
        {
            SoundManager.instance.StopSound(SoundType.TIME_RUNNING_OUT);
        }
        timeSoundActive = false;
        playerHandHolder.DisableCardsEffect();
        Debug.Log("EnemyStartedTurn");
        currentTimePlayer = 0;
        currentTimeEnemy = 0;
        TurnPlayerProgress(false);
        playerTurnActive = false;
        enemyTurnActive = true;
    }

    public void BetweenTurns()
    {
        if (gameIsFinished)
            return;
        playerHandHolder.DisableBetweenCardsEffect();
        currentTimePlayer = 0;
        currentTimeEnemy = 0;
        playerTimeHelper.gameObject.SetActive(false);
        enemyTimeHelper.gameObject.SetActive(false);
    }

    void TurnPlayerProgress(bool state)
    {
        if (gameIsFinished)
            return;
        playerTimeHelper.gameObject.SetActive(state);
        enemyTimeHelper.gameObject.SetActive(!state);
    }
    void TimeRunOutOnPlayer()
    {
        if (gameIsFinished)
            return;

        if (SoundManager.instance != null)
        {
            SoundManager.instance.StopSound(SoundType.TIME_RUNNING_OUT);
        }
        playerHandHolder.DisableCardsEffect();
        playerTurnActive = false;
        Debug.Log("Play automove or end game");
        // Each controller that is present is told that the player's turn timed out.
        if(CardControllerScript.instance!= null)
        {
            CardControllerScript.instance.TimeRanOut();
        }
        if(MatchControllFakeGame.instance != null)
        {
            MatchControllFakeGame.instance.TimeRanOut();
        }
    }

    void TimeRunOutOnEnemy()
    {
        if (gameIsFinished)
            return;
    }

    void OnApplicationPause(bool paused)
    {
        if (gameIsFinished)
            return;
        if (paused)
        {
            // Real time keeps running while the application is paused, unlike Time.deltaTime, so
            // this difference measures how long the pause lasted.
            timeOfPause = Time.realtimeSinceStartup;
        }
        else
        {
            float time = Time.realtimeSinceStartup - timeOfPause;
            Debug.Log("proveo " + time + " u pauzi");
            if (time < 0)
            {
                Debug.Log("Vracao vreme unazad");
                // A negative span adds 1000 seconds, well past maxTimeBeforeGameOver. The next
                // Update during a player turn then takes the over-limit branch.
                currentTimePlayer += 1000;
            }
            else
            {
                // During the player's turn the pause counts against the player's clock. Otherwise,
                // only a pause longer than maxTimeBeforeGameOver is reported.
                if (playerTurnActive)
                {
                    currentTimePlayer += time;
                }
                else
                {
                    if (time > maxTimeBeforeGameOver)
                    {
                        if (MatchControllFakeGame.instance != null)
                        {
                            MatchControllFakeGame.instance.TimeRunOutOnMePause();
                        }
                    }
                }
            }
        }
    }

    void Update ()
    {
        if (gameIsFinished)
            return;
        if (playerTurnActive)
        {
            currentTimePlayer += Time.deltaTime;

            // With turnLength 13, the alert turns on after 0.822 * 6 = 4.932 seconds.
            if(!alertActive && currentTimePlayer> .822f*(turnLength-7))
            {
                alertActive = true;
                playerTimeAlertAnimator.SetBool("EnableAlert", true);
            }

            
            // This is checked before the normal limit. The default of 17 is above 0.822 * 13 =
            // 10.686, and reaching that normal limit stops the player clock. So this branch is
            // reached only by a jump, such as a resumed pause.
            if(currentTimePlayer>maxTimeBeforeGameOver)
            {
                Debug.Log("proveo si previse u pauzi...izgubio si ovo promeni");
                alertActive = false;
                playerTimeAlertAnimator.SetBool("EnableAlert", false);
                if (CardControllerScript.instance != null)
                {
                    CardControllerScript.instance.TimeRunOutOnMe();
                }
                if (MatchControllFakeGame.instance != null)
                {
                    MatchControllFakeGame.instance.TimeRunOutOnMePause();
                }
            }
            else if(currentTimePlayer > .822f * turnLength)
            {
                alertActive = false;
                playerTimeAlertAnimator.SetBool("EnableAlert", false);
                TimeRunOutOnPlayer();
            }
            else
            {
                // The bar shows remaining time over the full turnLength, so it is near 0.178 when
                // the limit trips.
                playerTimeHelper.SetProgress((turnLength - currentTimePlayer) / turnLength);
            }

            // Because of operator precedence this is 0.822 * turnLength minus 4, which is 6.686
            // seconds with turnLength 13. timeSoundActive is reset at each turn start, so the
            // sound plays at most once per turn.
            if(!timeSoundActive && currentTimePlayer > .822f * turnLength-4)
            {
                timeSoundActive = true;
                if (SoundManager.instance != null)
                {
                    SoundManager.instance.PlaySoundWithDelay(SoundType.TIME_RUNNING_OUT);
                }
            }

        }

        if(enemyTurnActive)
        {
            // Turns off an alert left on by a player turn that ended without going over a limit.
            if (alertActive)
            {
                alertActive = false;
                playerTimeAlertAnimator.SetBool("EnableAlert", false);
            }
            currentTimeEnemy += Time.deltaTime;
            // Going over the limit is reported through the same pause callback and stops the enemy
            // clock. Passing the normal limit only calls TimeRunOutOnEnemy, and the enemy clock
            // keeps counting.
            if(currentTimeEnemy > maxTimeBeforeGameOver)
            {
                Debug.Log("protivnik proveo previse u pauzi...izgubio je");
                if (MatchControllFakeGame.instance != null)
                {
                    MatchControllFakeGame.instance.TimeRunOutOnMePause();
                }
                enemyTurnActive = false;
            }
            else if(currentTimeEnemy > .822f * turnLength)
            {
                TimeRunOutOnEnemy();
            }
            else
            {
                enemyTimeHelper.SetProgress((turnLength - currentTimeEnemy) / turnLength);
            }
        }



    }
}

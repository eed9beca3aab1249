/*
 * Runs the end-of-match screen. OnEnable picks the enemy avatar source and the character animator,
 * logs the outcome and starts PlayAnimationsBeforeScreen. That coroutine records the result, plays
 * the character animation, then hands off to GameWon, GameDraw or GameLost. Those pay the reward
 * and start a counting coroutine that feeds XP to levelController and finally sets canGoToMain,
 * which the exit and video buttons require. The outcome comes from the static iWon and draw flags
 * and the room from PreGameplayDialog.roomToOpen, so both must be set before the object is
 * enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinLoseDialog : MonoBehaviour
{
    public UserSettingsSO playerSettings;

    [Header("Win Lose")]
    public static WinLoseDialog instance;
    /// <summary>
    /// Indexed by PreGameplayDialog.roomToOpen throughout, so it needs an entry for every room that
    /// can be opened.
    /// </summary>
    public RoomSettingsSO[] roomSettings;

    public Image winnerAvatarImage;
    public Image losserAvatarImage;
    /// <summary>
    /// Outcome flags read throughout this class. The display, payout and animation code tests draw
    /// before iWon.
    /// </summary>
    public static bool iWon = true;
    public static bool draw = false;

    public Text priceText;
    /// <summary>
    /// Taken from PlayFabCustomController in OnEnable when a user image exists; otherwise it keeps
    /// its earlier value.
    /// </summary>
    private Sprite playerSprite;
    public Sprite enemySprite;
    
    public GameObject coinsIco;
    public GameObject diamondsIco;

    public LevelControllerMultiplayer levelController;

    private int xpAmount;
    /// <summary>
    /// Set once a reward animation finishes, and immediately on a loss. ExitToMainScene and
    /// WatchVideoClicked do nothing while it is false.
    /// </summary>
    private bool canGoToMain;

    public GameObject dialogObject;
    public GameObject animationObject;
    public GameObject roosterObject;
    public Animator emmaAnimator;
    public Animator kimmyAnimator;

    /// <summary>
    /// Static, so the streak survives scene reloads. SetUpAnimations resets it on a win or draw and
    /// increments it on a loss.
    /// </summary>
    public static int numberOfLostInARow = 0;

    public RectTransform dialogWrapTransform;
    public GameObject tripleRewardObject;

    public GameObject tripleRewardActiveButton;
    public GameObject tripleRewardInactiveButton;
    public GameObject tripleRewardDialog;
    public Text tripleRewardText;
    public Text tripleRewardText2;

    public GameObject winLetters;
    public GameObject loseLetters;
    public GameObject drawLetters;

    public GameObject confettiObject;

    public bool isBotScene;
    public bool isTutorialScene;

    public static bool playAgainClicked = false;
    public static bool playedOneGame = false;

    /// <summary>
    /// True from OnEnable until OnDisable.
    /// </summary>
    public static bool isWinloseShown;

    public int testRoom;
    /// <summary>
    /// Holds the full room reward set by SetPrice. AnimateDraw halves it, and VideoWatched and
    /// AnimateTrippleCoins reuse whatever it holds.
    /// </summary>
    private int finalPrice;
#region Particles
    public ParticleSystem coinsParticle;
    public ParticleSystem diamondsParticle;
    public ParticleSystem coinsParticle2;
    public ParticleSystem diamondsParticle2;

    #endregion
#region Draw text
    public GameObject drawGrayFrame;
    public GameObject drawText;
    public GameObject winText;
    public GameObject loseText;
    public GameObject winCrown;
    public GameObject loseCrown;
    #endregion

    /// <summary>
    /// Static count of triple-reward dialogs opened. ExitToMainScene stops offering the dialog once
    /// the count passes 2, so at most three are offered while the static keeps its value.
    /// </summary>
    private static int numberOfShownTrippleDialogs = 0;

    public static bool didCloseWinLose = false;

    private void CheckAndLog()
    {
        // Sends one outcome event for bot or multiplayer mode, then game_over. Here iWon is tested
        // before draw, so with both flags set this logs a win.
        if (isBotScene)
        {
            if (iWon == true)
            {
                LogCustomEvent(CustomEventNames.Bot_Game_Won);
            }
            else if (draw == true)
            {
                LogCustomEvent(CustomEventNames.Bot_Game_Draw);
            }
            else
            {
                LogCustomEvent(CustomEventNames.Bot_Game_Lost);
            }
        }
        else
        {
            if (iWon == true)
            {
                LogCustomEvent(CustomEventNames.Multiplayer_Game_Won);
            }
            else if (draw == true)
            {
                LogCustomEvent(CustomEventNames.Multiplayer_Game_Draw);
            }
            else
            {
                LogCustomEvent(CustomEventNames.Multiplayer_Game_Lost);
            }
        }

        LogCustomEvent(CustomEventNames.game_over);
    }

    public void LogCustomEvent(CustomEventNames eventName)
    {
        // Skips logging when no CustomEventsController instance exists.
        if (CustomEventsController.instance != null)
        {
            CustomEventsController.instance.LogCustomEvent(eventName);
        }
    }

    private string enemyAvatarURL = string.Empty;

    /// <summary>
    /// Only stores the URL. OnEnable starts the download with it, so call this before the dialog is
    /// enabled.
    /// </summary>
    public void SetEnemySprite(string url)
    {
        enemyAvatarURL = url;
    }

    IEnumerator DownloadEnemySprite(string url)
    {
        // Cleared first so the previous value is not reused. The avatar images read this field
        // only after at least three seconds of waiting in PlayAnimationsBeforeScreen.
        enemySprite = null;

        // Local avatar names and the value "nema" load from Resources/LocalAvatars under that
        // name; anything else is treated as a URL.
        if (url.Contains("localAvatar") || url == "nema")
        {
            enemySprite = Resources.Load<Sprite>("LocalAvatars/" + url);
        }
        else
        {
            using (WWW www = new WWW(url))
            {

                yield return www;

                // A failed download falls back to the localAvatar0 resource.
                if (www.error != null)
                {
                    Debug.Log("Greska Pri Skidanju Slike");
                    enemySprite = Resources.Load<Sprite>("LocalAvatars/localAvatar0");
                }
                else
                {
                    Debug.Log("skinuo sliku protivnika");
                    Texture2D texture = www.texture;
                    // The sprite covers the whole downloaded texture with a centred pivot.
                    enemySprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                }

            }
        }
    }

    private void OnEnable()
    {
        // Each showing starts with playAgainClicked cleared and isWinloseShown set.
        playAgainClicked = false;

        isWinloseShown = true;

        // Paired with GameOverEnded, which ExitToMainScene calls only on its scene-change paths.
        if (MixerController.instance != null)
        {
            MixerController.instance.GameOverStarted();
        }

        // The tutorial keeps the existing enemySprite, the bot scene uses the bot's sprite, and
        // multiplayer downloads from the URL given to SetEnemySprite.
        if (isTutorialScene)
        {

        }
        else if (isBotScene)
        {
            enemySprite = SetPlayersFakeGame.botSprite;
        }
        else
        {
            // StartCoroutine with a string finds the method by name. Renaming DownloadEnemySprite,
            // or any other coroutine started this way, breaks the call without a compile error.
            StartCoroutine("DownloadEnemySprite", enemyAvatarURL);
        }


        instance = this;

        if (PlayFabCustomController.instance != null && PlayFabCustomController.instance.userImage != null)
        {
            playerSprite = PlayFabCustomController.instance.userImage;
        }

        // The tutorial always shows the win layout with emmaAnimator and no triple-reward panel,
        // and logs nothing.
        if(isTutorialScene == true)
        {
            kimmyAnimator.gameObject.SetActive(false);
            emmaAnimator.gameObject.SetActive(true);
            StartCoroutine("PlayAnimationsBeforeScreen");

            confettiObject.SetActive(true);
            winLetters.SetActive(true);
            loseLetters.SetActive(false);
            drawLetters.SetActive(false);
            tripleRewardObject.SetActive(false);
            // Hiding the triple-reward panel goes with moving the dialog wrap to (0, 0) and sizing
            // it to (-40, 1315). The same values appear wherever the panel is hidden.
            dialogWrapTransform.anchoredPosition = new Vector2(0, 0);
            dialogWrapTransform.sizeDelta = new Vector2(-40, 1315);
        }
        else
        {
            // Diamond-entry rooms use kimmyAnimator and all other rooms use emmaAnimator.
            // SetUpAnimations makes the same choice when it sets the animation number.
            if (roomSettings[PreGameplayDialog.roomToOpen].IsDiamondEntering())
            {
                kimmyAnimator.gameObject.SetActive(true);
                emmaAnimator.gameObject.SetActive(false);
            }
            else
            {
                kimmyAnimator.gameObject.SetActive(false);
                emmaAnimator.gameObject.SetActive(true);
            }

            StartCoroutine("PlayAnimationsBeforeScreen");

            int rewardForOpponent = roomSettings[PreGameplayDialog.roomToOpen].GetCoinsReward();

            // Both labels show twice the room's coin reward, so 100 becomes "+200".
            tripleRewardText.text = "+" + (rewardForOpponent * 2);
            tripleRewardText2.text = "+" + (rewardForOpponent * 2);

            if (isTutorialScene == false)
            {
                CheckAndLog();
            }

            if (draw == true)
            {
                confettiObject.SetActive(false);
                winLetters.SetActive(false);
                loseLetters.SetActive(false);
                drawLetters.SetActive(true);
            }
            else if (iWon == true)
            {
                confettiObject.SetActive(true);
                winLetters.SetActive(true);
                loseLetters.SetActive(false);
                drawLetters.SetActive(false);
            }
            else
            {
                confettiObject.SetActive(false);
                winLetters.SetActive(false);
                loseLetters.SetActive(true);
                drawLetters.SetActive(false);
            }



            // The triple-reward panel stays visible only for a win in room 0, with the feature
            // active and a video ad ready.
            if (Constants.isTripleRewardActive == false || iWon == false || PreGameplayDialog.roomToOpen > 0 || Constants.hasVideoAdsReady == false)
            {
                tripleRewardObject.SetActive(false);
                dialogWrapTransform.anchoredPosition = new Vector2(0, 0);
                dialogWrapTransform.sizeDelta = new Vector2(-40, 1315);


            }
        }

    }




    private void OnDisable()
    {
        isWinloseShown = false;
    }

    void SetUpAnimations()
    {
        Debug.Log("SetUpAnimations");

        // Sets AnimationNumber to 1 for a draw, 2 for a win, 3 for a loss and 4 from the third
        // loss in a row. Three losses give 3, 3, 4, and a fourth loss still gives 4 because the
        // counter resets only on a win or draw.
        int animationNumber = 0;

        if (draw)
        {
            numberOfLostInARow = 0;
            animationNumber = 1;
        }
        else if (iWon)
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.GAME_WON, 0f);
            }

            numberOfLostInARow = 0;
            animationNumber = 2;
        }
        else
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.GAME_LOST, 0f);
            }

            numberOfLostInARow += 1;

            if (numberOfLostInARow >= 3)
            {
                animationNumber = 4;
            }
            else
            {
                animationNumber = 3;
            }

        }

        int roomToOpen = PreGameplayDialog.roomToOpen;

        if (roomSettings[roomToOpen].IsDiamondEntering())
        {
            kimmyAnimator.SetInteger("AnimationNumber", animationNumber);
        }
        else
        {
            emmaAnimator.SetInteger("AnimationNumber", animationNumber);
        }
    }

    IEnumerator PlayAnimationsBeforeScreen()
    {
        // Outside the tutorial, the result is recorded in playerSettings once per showing, before
        // any waiting.
        if (isTutorialScene == false)
        {
            if (draw)
            {
                playerSettings.PlayerDraw();
            }
            else if (iWon)
            {
                playerSettings.PlayerWon();
            }
            else
            {
                playerSettings.PlayerLost();
            }
        }

        // On a non-tutorial loss, the rooster is shown alone for 2.4 seconds before the character
        // animation.
        if (isTutorialScene == false && iWon == false && draw == false)
        {
            roosterObject.SetActive(true);
            animationObject.SetActive(false);
            dialogObject.SetActive(false);

            yield return new WaitForSeconds(2.4f);
        }
        if (roosterObject != null)
        {
            roosterObject.SetActive(false);
        }

        // The character animation plays for 3 seconds. The dialog then replaces it and the outcome
        // handler fills it in.
        animationObject.SetActive(true);
        dialogObject.SetActive(false);

        SetUpAnimations();

        yield return new WaitForSeconds(3f);

        animationObject.SetActive(false);
        dialogObject.SetActive(true);

        if (draw)
        {
            GameDraw();
        }
        else if (iWon)
        {
            GameWon();
        }
        else
        {
            GameLost();
        }
    }

    private void GameWon()
    {
        // The player takes the winner slot in both GameWon and GameDraw; the two differ only in
        // how SetPrice treats the draw flag.
        winnerAvatarImage.sprite = playerSprite;
        losserAvatarImage.sprite = enemySprite;
        int roomToOpen = PreGameplayDialog.roomToOpen;

        SetPrice(roomToOpen);
    }

    private void GameDraw()
    {
        winnerAvatarImage.sprite = playerSprite;
        losserAvatarImage.sprite = enemySprite;
        int roomToOpen = PreGameplayDialog.roomToOpen;

        SetPrice(roomToOpen);
    }

    void SetPrice(int roomToOpen)
    {
        bool isDiamonds = false;

        // The tutorial pays a fixed 50 coins and 60 XP and counts with AnimateRewardTutorial.
        if (isTutorialScene == true)
        {
            AddCoins(50);
            coinsIco.SetActive(true);
            diamondsIco.SetActive(false);
            finalPrice = 50;
            xpAmount = 60;

            StartCoroutine("AnimateRewardTutorial");
        }
        else
        {
            xpAmount = roomSettings[roomToOpen].GetExperienceAmount();
            if (roomSettings[roomToOpen].IsDiamondEntering())
            {
                // normalReward gets the full room reward, even on a draw.
                TrippleRewardDialog.normalReward = roomSettings[roomToOpen].GetDiamondsReward();

                isDiamonds = true;
                coinsIco.SetActive(false);
                diamondsIco.SetActive(true);
                // In this branch and the coin branch, finalPrice keeps the full reward while a
                // draw pays half with integer division. For example, 75 pays 37, and AnimateDraw
                // then halves finalPrice to the same 37.
                finalPrice = roomSettings[roomToOpen].GetDiamondsReward();
                if (draw == true)
                {
                    AddDiamonds(roomSettings[roomToOpen].GetDiamondsReward() / 2);
                }
                else
                {
                    AddDiamonds(roomSettings[roomToOpen].GetDiamondsReward());
                }
            }
            else
            {
                TrippleRewardDialog.normalReward = roomSettings[roomToOpen].GetCoinsReward();
                coinsIco.SetActive(true);
                diamondsIco.SetActive(false);
                finalPrice = roomSettings[roomToOpen].GetCoinsReward();
                if (draw == true)
                {
                    AddCoins(roomSettings[roomToOpen].GetCoinsReward() / 2);
                }
                else
                {
                    AddCoins(roomSettings[roomToOpen].GetCoinsReward());
                }
            }
            // isDiamonds tells the counting coroutine which particle systems to run.
            if (draw)
            {
                StartCoroutine("AnimateDraw", isDiamonds);
            }
            else
            {
                StartCoroutine("AnimateReward", isDiamonds);
            }
        }

    }

    private void AddDiamonds(int amount)
    {
        // Unity's bool conversion treats a destroyed controller as absent. The piggy bank receives
        // the same amount as the wallet.
        if (CurrencyController.instance)
        {
            CurrencyController.instance.IncreaseNumberOfDiamonds(amount);
        }
        if (PiggyBankController.instance)
        {
            PiggyBankController.instance.IncreaceDiamonds(amount);
        }
    }

    private void AddCoins(int amount)
    {
        if (CurrencyController.instance)
        {
            // Only coins also feed the weekly leaderboard statistic, and only when
            // CurrencyController exists.
            CurrencyController.instance.IncreaseNumberOfCoins(amount);

            //DODAJEMO U LEADERBOARD
            if (PlayFabCustomController.instance != null)
            {
                PlayFabCustomController.instance.UpdatePlayerStatistics("Durak Weekly Leaderboard", 1, amount);
            }
        }
        if (PiggyBankController.instance)
        {
            PiggyBankController.instance.IncreaceCoins(amount);
        }
    }

    void GameLost()
    {
        // A loss pays nothing. It shows the icon for the room's entry currency, swaps the avatars
        // and takes the XP amount from the room.
        if (isTutorialScene == false)
        {
            if (roomSettings[PreGameplayDialog.roomToOpen].IsDiamondEntering())
            {
                coinsIco.SetActive(false);
                diamondsIco.SetActive(true);
            }
            else
            {
                coinsIco.SetActive(true);
                diamondsIco.SetActive(false);
            }
        }
        winnerAvatarImage.sprite = enemySprite;
        losserAvatarImage.sprite = playerSprite;

        // Exit and the video button unlock right away on a loss, before AnimateRewardWhenLost
        // runs; that coroutine sets the same state again when it ends.
        canGoToMain = true;

        tripleRewardInactiveButton.SetActive(false);
        tripleRewardActiveButton.SetActive(true);


        int roomToOpen = PreGameplayDialog.roomToOpen;

        xpAmount = roomSettings[roomToOpen].GetExperienceAmount();



        StartCoroutine("AnimateRewardWhenLost");
    }

    IEnumerator CoinsSoundAnimation(float timeLong)
    {
        // Plays 25 coin sounds spaced timeLong/50 apart, so they span half of timeLong. With 2
        // seconds, one plays every 0.04 s for about 1 s.
        float timeDif = timeLong / 50f;
        for (int i = 0; i < 25; i++)
        {
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.COIN, 0f);
            }

            yield return new WaitForSeconds(timeDif);
        }

    }

    IEnumerator AnimateRewardWhenLost()
    {
        yield return new WaitForSeconds(2f);
        // Integer division drops the remainder, and the loop runs 51 times. So 120 XP gives 2 per
        // step and 102 in total, and less than 50 XP gives 0 per step.
        int amountOfXpPerIteration = xpAmount / 50;
        Debug.Log("amountOfXpPerIteration : " + amountOfXpPerIteration);
        for (int i = 0; i <= 50; i += 1)
        {

            levelController.IncreaseXP(amountOfXpPerIteration);

            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.WIN_SCREEN_PROGRESS, 0f);
            }

            yield return new WaitForSeconds(0.02f);

        }
        // After a pause, the level controller is told the animation is over, then the exit
        // unlocks.
        yield return new WaitForSeconds(1f);
        levelController.WinLoseAnimationOver();
        yield return new WaitForSeconds(0.5f);

        canGoToMain = true;

        tripleRewardInactiveButton.SetActive(false);
        tripleRewardActiveButton.SetActive(true);



    }

    IEnumerator AnimateRewardTutorial()
    {
        yield return new WaitForSeconds(2f);

        ParticleSystem.EmissionModule em = coinsParticle.emission;
        em.enabled = true;

        int step = 1;

        float numOfIterations = 50f;
        float timeDif = 0.04f;

        StartCoroutine("CoinsSoundAnimation", 2f);


        // Counts 0 to 50 with one XP per step, 51 steps 0.04 s apart, matching the 2 seconds given
        // to CoinsSoundAnimation.
        for (int i = 0; i <= numOfIterations; i += step)
        {
            levelController.IncreaseXP(1);
            priceText.text = i.ToString();

            RefreshPrizeTextSize();

            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.WIN_SCREEN_PROGRESS, 0f);
            }
            yield return new WaitForSeconds(timeDif);

        }

        canGoToMain = true;

        em.enabled = false;

    }

    IEnumerator AnimateDraw(bool isDiamonds)
    {
        // Switches the header to the draw text and frame and hides both crowns before counting.
        drawGrayFrame.SetActive(true);
        drawText.SetActive(true);
        winText.SetActive(false);
        loseText.SetActive(false);
        winCrown.SetActive(false);
        loseCrown.SetActive(false);
        yield return new WaitForSeconds(2f);

        // A draw runs both particle systems of the reward currency, while AnimateReward runs only
        // the first.
        if (isDiamonds)
        {
            ParticleSystem.EmissionModule em = diamondsParticle.emission;
            em.enabled = true;

            ParticleSystem.EmissionModule em2 = diamondsParticle2.emission;
            em2.enabled = true;
        }
        else
        {
            ParticleSystem.EmissionModule em = coinsParticle.emission;
            em.enabled = true;

            ParticleSystem.EmissionModule em2 = coinsParticle2.emission;
            em2.enabled = true;

        }


        int step = 1;

        // finalPrice holds the full room reward from SetPrice, so halving it here makes the
        // counter end on the amount actually paid.
        finalPrice = finalPrice / 2;

        // Larger payouts count in bigger steps so the per-frame loop ends within a bounded number
        // of frames. For example, 40000 counts in 5000s, 1500 in 20s, and anything up to 500 in
        // 10s.
        if (finalPrice > 39000)
        {
            step = 5000;
        }
        else if (finalPrice > 19000)
        {
            step = 1000;
        }
        else if (finalPrice > 10000)
        {
            step = 200;
        }
        else if (finalPrice > 3000)
        {
            step = 100;
        }
        else if (finalPrice > 500)
        {
            step = 20;
        }
        else if (finalPrice > 100)
        {
            step = 10;
        }
        else
        {
            step = 10;
        }

        Debug.Log("brojKoraka : " + (finalPrice / step).ToString());

        float numOfIterations = (float)finalPrice / (float)step;

        // XP is split across the steps and truncated. A payout of 75 gives 7.5 steps, so 60 XP
        // gives 8 per step; over 8 passes that adds 64 in total.
        int amountOfXpPerIteration = (int)(xpAmount / numOfIterations);
        Debug.Log("amountOfXpPerIteration : " + amountOfXpPerIteration);

        StartCoroutine("CoinsSoundAnimation", 2f);

        for (int i = 0; i <= finalPrice; i += step)
        {
            levelController.IncreaseXP(amountOfXpPerIteration);
            priceText.text = i.ToString();

            RefreshPrizeTextSize();

            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.WIN_SCREEN_PROGRESS, 0f);
            }
            // Each step waits one frame, so the counting speed follows the frame rate rather than
            // the 2-second sound.
            yield return new WaitForEndOfFrame();
        }
        // The steps can stop short of the payout, e.g. 75 in steps of 10 ends at 70.
        priceText.text = finalPrice.ToString();
        RefreshPrizeTextSize();

        Debug.Log("zavrshio anim");

        if (isDiamonds)
        {
            ParticleSystem.EmissionModule em = diamondsParticle.emission;
            em.enabled = false;

            ParticleSystem.EmissionModule em2 = diamondsParticle2.emission;
            em2.enabled = false;
        }
        else
        {
            ParticleSystem.EmissionModule em = coinsParticle.emission;
            em.enabled = false;

            ParticleSystem.EmissionModule em2 = coinsParticle2.emission;
            em2.enabled = false;

        }

        yield return new WaitForSeconds(1f);
        levelController.WinLoseAnimationOver();
        yield return new WaitForSeconds(0.5f);

        // Unlike a win, a draw only unlocks the exit and leaves the triple-reward buttons
        // unchanged.
        canGoToMain = true;
    }

    IEnumerator AnimateReward(bool isDiamonds)
    {
        yield return new WaitForSeconds(2f);

        if (isDiamonds)
        {
            ParticleSystem.EmissionModule em = diamondsParticle.emission;
            em.enabled = true;
        }
        else
        {
            ParticleSystem.EmissionModule em = coinsParticle.emission;
            em.enabled = true;

        }


        int step = 1;

        // Uses the same step table as AnimateDraw, applied to the full reward; for example, 1200
        // counts in 20s.
        if (finalPrice > 39000)
        {
            step = 5000;
        }
        else if (finalPrice > 19000)
        {
            step = 1000;
        }
        else if (finalPrice > 10000)
        {
            step = 200;
        }
        else if (finalPrice > 3000)
        {
            step = 100;
        }
        else if (finalPrice > 500)
        {
            step = 20;
        }
        else if (finalPrice > 100)
        {
            step = 10;
        }
        else
        {
            step = 10;
        }

        float timeDif = 2f / ((float)finalPrice / step);
        Debug.Log("timeDif: " + timeDif);
        Debug.Log("brojKoraka : " + (finalPrice / step).ToString());

        float numOfIterations = (float)finalPrice / (float)step;


        // 1200 in steps of 20 is 60 steps, so 90 XP gives 1 per step. The loop's 61 passes, 0
        // through 1200, add 61.
        int amountOfXpPerIteration = (int)(xpAmount / numOfIterations);
        Debug.Log("amountOfXpPerIteration : " + amountOfXpPerIteration);

        StartCoroutine("CoinsSoundAnimation", 2f);

        for (int i = 0; i <= finalPrice; i += step)
        {
            levelController.IncreaseXP(amountOfXpPerIteration);
            priceText.text = i.ToString();

            RefreshPrizeTextSize();

            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.WIN_SCREEN_PROGRESS, 0f);
            }
            yield return new WaitForEndOfFrame();
        }
        priceText.text = finalPrice.ToString();
        RefreshPrizeTextSize();

        Debug.Log("zavrshio anim");

        if (isDiamonds)
        {
            ParticleSystem.EmissionModule em = diamondsParticle.emission;
            em.enabled = false;
        }
        else
        {
            ParticleSystem.EmissionModule em = coinsParticle.emission;
            em.enabled = false;

        }


        yield return new WaitForSeconds(1f);
        levelController.WinLoseAnimationOver();
        yield return new WaitForSeconds(0.5f);

        // Unlocks the exit and switches the triple-reward button to its active state.
        canGoToMain = true;
        tripleRewardInactiveButton.SetActive(false);
        tripleRewardActiveButton.SetActive(true);


    }

    void RefreshPrizeTextSize()
    {
        // Width is 55 units per character with the height kept, so "1200" gets 220.
        priceText.GetComponent<RectTransform>().sizeDelta = new Vector2(priceText.text.Length * 55, priceText.GetComponent<RectTransform>().sizeDelta.y);
    }

    public void ExitToMainSceneWithPlayAgain()
    {
        // The play-again flag is set even when ExitToMainScene then returns early because
        // canGoToMain is still false.
        if (isTutorialScene == false)
        {
            playAgainClicked = true;
        }

        ExitToMainScene();
    }

    public void ExitToMainScene()
    {
        // Ignored until a reward animation has unlocked the exit.
        if (canGoToMain)
        {
            // The tutorial goes straight to scene 1, with no ads and no triple-reward offer.
            if (isTutorialScene == true)
            {
                if (MixerController.instance != null)
                {
                    MixerController.instance.GameOverEnded();
                }
                SceneManager.LoadScene(1);
            }
            else
            {
                didCloseWinLose = true;
                playedOneGame = true;

                // The multiplayer session is left before choosing between the scene change and the
                // triple-reward dialog.
                if (HostJoinControll.instance != null)
                {
                    HostJoinControll.instance.ExitMultiplayerGame();
                }

                // Goes to the main flow unless every triple-reward condition holds: feature on, a
                // win, not the tutorial, room 0, no video started, an ad ready, the dialog not
                // disabled, and at most two dialogs shown so far.
                if (Constants.isTripleRewardActive == false || iWon == false || isTutorialScene == true || PreGameplayDialog.roomToOpen > 0 || startedVideo || Constants.hasVideoAdsReady == false || (Constants.disableTripleRewardDialog == true) || numberOfShownTrippleDialogs > 2)
                {
                    Debug.Log("go to main scene");
                    // Requests an interstitial tagged game_over, then loads scene index 1 with
                    // BetweenScenesController.sceneToLoad set to 2.
                    BetweenScenesController.sceneToLoad = 2;
                    if (Communication.instance != null)
                    {
                        Communication.instance.ShowInterstitial("game_over");
                    }
                    if (MixerController.instance != null)
                    {
                        MixerController.instance.GameOverEnded();
                    }
                    SceneManager.LoadScene(1);
                }
                else
                {
                    numberOfShownTrippleDialogs += 1;
                    tripleRewardDialog.SetActive(true);
                    // Opening the triple-reward dialog hides this dialog's grandparent object
                    // instead of changing scene.
                    transform.parent.parent.gameObject.SetActive(false);
                }
            }


        }
    }

    /// <summary>
    /// Set once a rewarded video is requested; ExitToMainScene then skips the triple-reward dialog.
    /// </summary>
    bool startedVideo = false;

    public void WatchVideoClicked()
    {
        if (canGoToMain == false)
        {
            Debug.Log("ne moze dok se animacije ne zavrshe");
            return;
        }
        // Requests the rewarded video tagged tripple_rw_game_over. The reward itself is granted in
        // VideoWatched.
        startedVideo = true;
        if (Communication.instance != null)
        {
            Communication.instance.ShowVideoAds("tripple_rw_game_over");
        }

    }

    public void VideoWatched()
    {
        // Marks the bonus as used and hides the panel with the usual dialog-wrap layout. It then
        // adds finalPrice coins on top of the SetPrice payout and reports the same amount to the
        // leaderboard.
        TripleRewardBonusController.instance.TripleBonusUsed();
        tripleRewardObject.SetActive(false);
        dialogWrapTransform.anchoredPosition = new Vector2(0, 0);
        dialogWrapTransform.sizeDelta = new Vector2(-40, 1315);

        StartCoroutine("AnimateTrippleCoins");

        if (CurrencyController.instance != null)
        {
            CurrencyController.instance.IncreaseNumberOfCoins(finalPrice);

            //DODAJEMO U LEADERBOARD
            if (PlayFabCustomController.instance != null)
            {
                PlayFabCustomController.instance.UpdatePlayerStatistics("Durak Weekly Leaderboard", 1, finalPrice);
            }
        }
    }



    IEnumerator AnimateTrippleCoins()
    {
        ParticleSystem.EmissionModule em = coinsParticle.emission;
        em.enabled = true;

        // Raises the label from finalPrice in 50 one-frame steps of finalPrice/50. So 1200 rises
        // in 24s to 2400, while 75 rises in 1s to 125 because of integer division.
        int rewardPerIteration = finalPrice / 50;



        for (int i = 1; i <= 50; i++)
        {
            int currentAmount = finalPrice + (i * rewardPerIteration);
            priceText.text = currentAmount.ToString();
            RefreshPrizeTextSize();
            yield return new WaitForEndOfFrame();

        }

        em.enabled = false;
    }
}

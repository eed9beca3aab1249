/*
 * Drives an opponent's canned chat bubbles: a timed opening greeting, replies to the player's chat
 * messages, and a reaction when the bot takes many cards. Each reply is a random roll, limited by
 * per-message counters. For positive thanks, the reply also depends on a game state built from
 * DurakFakeGameManager and the two hand holders. Every reply goes through the Speak coroutine. It
 * waits, shows one bubble from botMessages by index, plays a sound and schedules all bubbles to
 * hide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BotMessagesFakeGame : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so when several copies exist, the last one to wake is the one other code
    /// reaches.
    /// </summary>
    public static BotMessagesFakeGame instance;

    private bool botSaidOnBegining = false;
    private bool botSaidHello = false;

    public Transform handHolderPlayer;
    public Transform handHolderBot;



    /// <summary>
    /// Recomputed by SetGameState on every PlayerSaid call and read only by the message 4 branch.
    /// </summary>
    private int stateOfGame = 0; //0 inbetween, 1 bot doing better, 2 player doing better

    /// <summary>
    /// True during Speak's 1 to 2 second wait before the bubble appears; BotTookALotOfCards stays
    /// silent while it is set.
    /// </summary>
    private bool isBotTalkingNow = false;

    /// <summary>
    /// Speak indexes this array directly with IDs 0, 2, 3, 4 and 5, so it needs at least six
    /// entries.
    /// </summary>
    public GameObject[] botMessages; //Trash talk / treathen / Cards end / Game start/ Player timed thanks / Oppoonent tnhanks

    /// <summary>
    /// Both counters are checked with "&gt; 3" before being incremented, so each reply type is
    /// shown at most four times.
    /// </summary>
    private int thanksCounter = 0;
    private int treathenCounter = 0;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {

        // The int overload of Random.Range excludes its maximum, so the greeting roll runs after
        // 4, 5 or 6 seconds unless PlayerSaid cancels it first.
        Invoke("BotFirstMessage", Random.Range(4, 7));
    }

    private void BotFirstMessage()
    {
        // Rolls 0 to 32 out of 0 to 99 greet, a 33% chance; botSaidHello then stops PlayerSaid
        // from greeting a second time.
        if (Random.Range(0, 100) < 33)
        {
            StartCoroutine("Speak", 3);
            botSaidHello = true;
        }

        botSaidOnBegining = true;
    }

    public void PlayerSaid(int messageId)
    {
        // Any player message cancels the pending opening roll, so the bot does not open the
        // conversation after the player has spoken first.
        this.CancelInvoke("BotFirstMessage");

        // Refreshed before every reply so the message 4 branch sees the current cards.
        SetGameState();

        if (messageId == 3)//hello
        {
            if (!botSaidHello)
            {
                // Returns the greeting on 95 of 100 rolls, once per game at most.
                if (Random.Range(0, 100) < 95)
                {
                    StartCoroutine("Speak", 3);
                    botSaidHello = true;
                }
            }
        }
        else if (messageId == 2)//thankyou neg
        {
            int rand = Random.Range(0, 100);

            // Replies on rolls 0 to 49, half the time.
            if (rand >= 50)
            {
                return;
            }
            
            if (thanksCounter > 3)
            {
                return;
            }

            StartCoroutine("Speak", 5);
            thanksCounter++;
        }
        else if (messageId == 0)//treathen
        {
            int rand = Random.Range(0, 100);

            // Rolls 0 to 25 reply, 26 chances in 100.
            if (rand > 25)
            {
                return;
            }

            if (treathenCounter > 3)
            {
                return;
            }

            StartCoroutine("Speak", 0);
            treathenCounter++;
        }
        else if (messageId == 4)//thankyou pos
        {
            // One roll both gates and chooses the bubble. State 0 replies on 0 to 10, with 6 to 10
            // showing bubble 4 and 0 to 5 bubble 5. State 1 replies on 0 to 85, with 41 and up
            // showing bubble 4. State 2 replies on 0 to 70, with 51 and up showing bubble 4.
            if (stateOfGame == 0)
            {
                int rand = Random.Range(0, 100);
                if (rand > 10)
                {
                    return;
                }

                if (rand > 5)
                {
                    StartCoroutine("Speak", 4);
                }
                else
                {
                    StartCoroutine("Speak", 5);
                }
            }
            else if (stateOfGame == 1)
            {
                int rand = Random.Range(0, 100);
                if (rand > 85)
                {
                    return;
                }


                if (rand > 40)
                {
                    StartCoroutine("Speak", 4);
                }
                else
                {
                    StartCoroutine("Speak", 5);
                }
            }
            else if (stateOfGame == 2)
            {
                int rand = Random.Range(0, 100);
                if (rand > 70)
                {
                    return;
                }

                if (rand > 50)
                {
                    StartCoroutine("Speak", 4);
                }
                else
                {
                    StartCoroutine("Speak", 5);
                }
            }
        }
    }

    private void SetGameState()
    {
        // More than five cards left gives state 0 whatever the hands hold. Otherwise the holders'
        // child counts decide, and a tie gives state 1. Example: 3 left, player holder with 7
        // children, bot holder with 4, gives state 2.
        int numberOfLeftCards = DurakFakeGameManager.instance.GetNumberOfLeftCards();

        if (numberOfLeftCards > 5)
        {
            stateOfGame = 0;
        }
        else
        {
            if (handHolderPlayer.childCount > handHolderBot.childCount)
            {
                stateOfGame = 2;
            }
            else
            {
                stateOfGame = 1;
            }
        }
    }

    /// <summary>
    /// Started by name through StartCoroutine with one int argument, the index into botMessages.
    /// </summary>
    IEnumerator Speak(int messageID)
    {
        isBotTalkingNow = true;

        yield return new WaitForSeconds(Random.Range(1f, 2f));

        botMessages[messageID].SetActive(true);

        if (SoundManager.instance != null)
            SoundManager.instance.PlaySoundWithDelay(SoundType.ENEMY_MESSAGE_BUBBLE_SHOWN, 0);

        // TurnBotMessagesOff hides every bubble, not only this one, so when two Speak calls
        // overlap, the first timer to fire clears both.
        Invoke("TurnBotMessagesOff", 2f);

        isBotTalkingNow = false;
    }

    private void TurnBotMessagesOff()
    {
        for (int i = 0; i < botMessages.Length; i++)
        {
            botMessages[i].SetActive(false);
        }
    }


    public void PlayerTookALotOfCards()
    {
    }

    public void BotTookALotOfCards()
    {
        if (isBotTalkingNow)
        {
            return;
        }

        // Rolls 0 to 24 show bubble 4, 25 to 49 show bubble 2, and the remaining half stay silent.
        int randomBotReaction = Random.Range(0, 100);
        if (randomBotReaction < 25)
        {
            StartCoroutine("Speak", 4);
        }
        else if (randomBotReaction < 50)
        {
            StartCoroutine("Speak", 2);
        }

    }
}

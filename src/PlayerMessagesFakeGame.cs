/*
 * Drives the player's side of a scripted chat. Clicking the player's own avatar toggles an
 * animated list of chat options. Picking an option shows that message bubble, passes the choice to
 * BotMessagesFakeGame and locks chatting. Timed Invoke calls hide the bubbles after 2 seconds and
 * unlock chatting after 5, and the option texts switch between the inactive and active colors to
 * show the lock.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerMessagesFakeGame : MonoBehaviour
{
    /// <summary>
    /// Static, so it keeps its value across scene loads; Start resets it so a new scene starts with
    /// the options closed.
    /// </summary>
    public static bool chatOptionsVisible = false;
    public GameObject playerChatOptions;
    public GameObject[] playerMessages;
    private float timeOfLastMessage;

    /// <summary>
    /// Set false on each send and back to true only by UserCanSpeakAgain, so only one message can
    /// go out per 5-second window.
    /// </summary>
    private bool canSpeekNow = true;
    public Color activeColor;
    public Color inactiveColor;

    public Text[] chatTexts;

    // Start is called before the first frame update
    void Start()
    {
        chatOptionsVisible = false;
        if (SoundManager.instance != null )
        {
            SoundManager.instance.PlayMusic(1);
        }
    }

    public void UserClickedOnSelf()
    {
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.MESSAGE_BUBBLE_CLICKED, 0f);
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

        // Opening is refused while a card is held, but HideChatOptions has no such check, so the
        // options can always be closed.
        if (MatchControllFakeGame.instance.isUserHoldingCard == true)
            return;

        chatOptionsVisible = true;
        // The Animator sits on the parent of playerChatOptions, not on the options object itself.
        playerChatOptions.transform.parent.GetComponent<Animator>().SetBool("ShowMessages", true);
    }

    public void HideChatOptions()
    {
        chatOptionsVisible = false;
        playerChatOptions.transform.parent.GetComponent<Animator>().SetBool("ShowMessages", false);
    }

    public void SendChatMessage(int id)
    {
        if (canSpeekNow)
        {
            canSpeekNow = false;
            HideChatOptions();
            Debug.Log("klik na poruku: " + id);
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(SoundType.MESSAGE_BUBBLES_SHOWN, 0f);
            }

            timeOfLastMessage = Time.realtimeSinceStartup;
            // id must be a valid index into playerMessages; the same id is passed on to the bot.
            playerMessages[id].SetActive(true);
            // Invoke looks up methods by name string, so renaming either target method silently
            // stops the timers.
            Invoke("TurnPlayerMessagesOff", 2);
            Invoke("UserCanSpeakAgain", 5);
            SetTextColors(false);
            BotMessagesFakeGame.instance.PlayerSaid(id);
        }
    }

    void SetTextColors(bool active)
    {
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
        // Every bubble is turned off, not just the one shown, so no bubble stays visible.
        for (int i = 0; i < playerMessages.Length; i++)
        {
            playerMessages[i].SetActive(false);
        }
    }
}

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The matchmaking wheel: it spins while HostJoinControll searches and stops with the found
/// player's avatar under the pointer. The avatar image sits on the wheel at angle 0, so the wheel
/// stops on a whole turn.
/// </summary>
public class WheelSpinnerAndStopper : MonoBehaviour
{
    /// <summary>
    /// Set by HostJoinControll.StartBot: the player found is the bot, so the stopped wheel loads
    /// the match against it. Static, so it is cleared when used.
    /// </summary>
    public static bool startBot;

    public Transform wheel;
    public Image foundPlayerAvatar;

    /// <summary>
    /// Degrees per second while searching, and the slowest the wheel turns while stopping.
    /// </summary>
    public float maximumSpeed = 720f;
    public float minimumSpeed = 30f;
    /// <summary>
    /// A pin sound plays each time a slice of this many degrees passes the pointer.
    /// </summary>
    public float sliceAngle = 30f;
    /// <summary>
    /// HostJoinControll's timer starts at 16 and ticks once a second after a one second delay, so
    /// it shows 00:00 after 16 s.
    /// </summary>
    public float searchTime = 16f;

    float angle;
    float speed;
    float deceleration;
    float angleLeft;
    float pinAngle;
    bool spinning;
    bool stopping;

    void OnEnable()
    {
        angle = 0f;
        pinAngle = 0f;
        speed = maximumSpeed;
        spinning = true;
        stopping = false;
        Invoke("SearchTimeEnded", searchTime);
    }

    void OnDisable()
    {
        CancelInvoke("SearchTimeEnded");
    }

    /// <summary>
    /// An opponent's player object is named "ClientPlayer" on both devices (PlayerControllerDurak),
    /// so without it no one has joined and the bot takes the seat.
    /// </summary>
    void SearchTimeEnded()
    {
        if (stopping || GameObject.Find("ClientPlayer") != null)
        {
            return;
        }
        Debug.Log("no opponent found, starting bot");
        HostJoinControll.instance.StartBot();
    }

    /// <summary>
    /// Only the first player found stops the wheel. It turns at least one more full turn, slowing
    /// evenly.
    /// </summary>
    public void FoundPlayer(Sprite playerSprite)
    {
        if (stopping)
        {
            return;
        }
        Debug.Log("FoundPlayer");
        CancelInvoke("SearchTimeEnded");
        foundPlayerAvatar.sprite = playerSprite;
        stopping = true;
        angleLeft = (Mathf.Floor(angle / 360f) + 2f) * 360f - angle;
        deceleration = speed * speed / (2f * angleLeft);
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.MATCHMAKING_ENEMY_FOUND, 0);
        }
    }

    void Update()
    {
        if (!spinning)
        {
            return;
        }

        float step;
        if (stopping)
        {
            speed = Mathf.Max(speed - deceleration * Time.deltaTime, minimumSpeed);
            step = Mathf.Min(speed * Time.deltaTime, angleLeft);
            angleLeft -= step;
        }
        else
        {
            step = speed * Time.deltaTime;
        }
        angle += step;
        wheel.localRotation = Quaternion.Euler(0, 0, -angle);

        pinAngle += step;
        if (pinAngle >= sliceAngle)
        {
            pinAngle -= sliceAngle;
            if (SoundManager.instance != null)
            {
                SoundManager.instance.PlaySoundWithDelay(stopping ? SoundType.MATCHMAKING_SPIN_PIN : SoundType.FINDING_OPPONENT_PIN, 0);
            }
        }

        if (stopping && angleLeft <= 0f)
        {
            spinning = false;
            WheelDidStop();
        }
    }

    /// <summary>
    /// The bot match is loaded through the loading scene; the open match is dropped first so no one
    /// joins it. An online opponent goes on to the ready handshake.
    /// </summary>
    void WheelDidStop()
    {
        Debug.Log("WheelDidStop");
        if (SoundManager.instance != null)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundType.MATCHMAKING_WHEEL_STOP, 0);
        }

        if (startBot)
        {
            startBot = false;
            if (HostJoinControll.instance != null)
            {
                HostJoinControll.instance.ExitMultiplayerGame();
            }
            BetweenScenesController.sceneToLoad = 4;
            SceneManager.LoadScene(1);
        }
        else
        {
            CardControllerScript.instance.WheelStoped();
        }
    }
}

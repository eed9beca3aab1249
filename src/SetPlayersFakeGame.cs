/*
 * Fills the match header with the local player's name, level, flag, win streak and avatar. It then
 * fills the opponent side from the FakePerson picked by the static botPlayerIndex, unless
 * isTutorial is set. The opponent's level and win streak are random on each start. The opponent's
 * avatar is loaded from local resources or downloaded by a coroutine, and the resulting sprite is
 * also stored in the static botSprite.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SetPlayersFakeGame : MonoBehaviour
{

    public UserSettingsSO mySettings;
    public FakePeopleSO fakePeople;
    public WinLoseDialog winScript;
    public OnFireController onFireController;
    /// <summary>
    /// Static index into fakePeople.listOfPeople; it must be below the list count or Start throws.
    /// </summary>
    public static int botPlayerIndex = 4;

    [Header("Player")]
    public Text playerName;
    public Text playerLevel;
    public Image playerAvatarImage;
    public Image playerFlagImage;

    [Header("Enemy")]
    public Text enemyName;
    public Text enemyLevel;
    public Image enemyAvatarImage;
    public Image enemyFlagImage;

    public bool isTutorial;

    public static Sprite botSprite;

    // Start is called before the first frame update
    void Start()
    {
        SetPlayer();
        if (isTutorial)
        {
            SetEnemyForTutorial();
        }
        else
        {
            SetEnemy(fakePeople.listOfPeople[botPlayerIndex]);
        }

    }

    void SetPlayer()
    {
        // Changes the shared asset data in place, so every later reader of the list sees "UA",
        // which also picks the FlagsBig/UA sprite.
        for (int i = 0; i < fakePeople.listOfPeople.Count;i++)
        {
            if(fakePeople.listOfPeople[i].countryCode == "UK")
            {
                fakePeople.listOfPeople[i].countryCode = "UA";
            }
        }
        playerName.text = mySettings.GetPlayerName();
        playerLevel.text = mySettings.GetPlayerLevel().ToString();
        // Resources.Load returns null if no sprite of that name exists, which leaves the flag
        // image empty.
        playerFlagImage.sprite = Resources.Load<Sprite>("FlagsBig/" + mySettings.countryCode);

        int winStrike = mySettings.GetPlayerCurrentWinStrike();
        onFireController.SetPlayerWinStreak(winStrike);
         
        if (PlayFabCustomController.instance != null)
            if (PlayFabCustomController.instance.userImage != null)
                playerAvatarImage.sprite = PlayFabCustomController.instance.userImage;
    }

    void SetEnemyForTutorial()
    {
        Debug.Log("Emma");
    }

    void SetEnemy(FakePerson fakePerson)
    {
        // The integer Random.Range excludes its maximum, so the streak is -20 to 9 and the level
        // in the next lines is 10 to 39.
        onFireController.SetEnemyWinStreak(UnityEngine.Random.Range(-20, 10));
        enemyName.text = fakePerson.name;
        enemyLevel.text = UnityEngine.Random.Range(10, 40).ToString();
        enemyFlagImage.sprite = Resources.Load<Sprite>("FlagsBig/" + fakePerson.countryCode);
        if (fakePerson.avatarLocation == "nema" || fakePerson.avatarLocation == string.Empty )
        {
            // The modulo keeps the name between localAvatar0 and localAvatar3; for example, index
            // 4 gives localAvatar0 and index 6 gives localAvatar2.
            string avatarName = "localAvatar" + (botPlayerIndex % 4);
            enemyAvatarImage.sprite = Resources.Load<Sprite>("LocalAvatars/" + avatarName);

            botSprite = Resources.Load<Sprite>("LocalAvatars/" + avatarName);
        }
        else
            StartCoroutine("DownloadEnemySprite", fakePerson.avatarLocation);

    }



    IEnumerator DownloadEnemySprite(string url)
    {
        // The URL is passed on before the download ends, so it is set even if the download fails.
        winScript.SetEnemySprite(url); // za edit pic dugme

        using (WWW www = new WWW(url))
        {
            // Suspends the coroutine until the request finishes, with or without an error.
            yield return www;

            if (www.error != null)
            {
                Debug.Log("Greska Pri Skidanju Slike");
                // On any download error the first local avatar is used instead.
                enemyAvatarImage.sprite = Resources.Load<Sprite>("LocalAvatars/localAvatar0");

                botSprite = Resources.Load<Sprite>("LocalAvatars/localAvatar0");
            }
            else
            {
                Debug.Log("skinuo sliku protivnika: " + url);
                Texture2D texture = www.texture;
                // Two separate sprites are built from the same texture, each covering the whole
                // image with a centered pivot.
                enemyAvatarImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                botSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            }
        }

    }

}

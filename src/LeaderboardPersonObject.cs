/*
 * Fills one leaderboard row from a LeaderboardPerson and loads its avatar. Init writes the rank,
 * user name and score texts, and stores the avatar location. It then turns on the crown and frame
 * for the zero-based position, and clears the background of odd rows from position 7 on. On the
 * first enable, OnEnable starts a coroutine that loads the avatar from Resources or over the web,
 * between the avatar Animator's Start and Stop triggers. Init has to run before that first enable,
 * or the default local avatar loads instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardPersonObject : MonoBehaviour
{
    // crown objects structure: 0... first place, 1... second and third place, 2... 3,4,5, 3... 5 - infinity
    public Text positionText;
    public Text nameText;
    public Text scoreText;
    public Image avatarImage;
    public GameObject[] crowns;
    public GameObject[] frames;


    Color transparentC;

    public bool isFollowObject;
    /// <summary>
    /// Shown as the rank instead of person.position when isFollowObject is set; the crown and frame
    /// still follow person.position.
    /// </summary>
    public int actualIndex;

    public void Init(LeaderboardPerson person)
    {
        transparentC = new Color(0, 0, 0, 0);

        if(isFollowObject)
        {
            positionText.text = (actualIndex + 1).ToString() + ".";
        }
        else
        {
            positionText.text = (person.position + 1).ToString() + ".";
        }

        nameText.text = person.userName;
        

        scoreText.text = person.statValue.ToString();

        avatarLocation = person.avatarLocation;

        // Position 0 uses slot 0, positions 1–2 slot 1, 3–5 slot 2, and 6 and above slot 3. For
        // example, position 4 turns on crowns[2] and frames[2].
        if (person.position == 0)
        {
            SetCrownAndFrame(0);
        }
        else if (person.position < 3)
        {
            SetCrownAndFrame(1);
        }
        else if (person.position < 6)
        {
            SetCrownAndFrame(2);
        }
        else if(person.position >= 6)
        {
            SetCrownAndFrame(3);
            // Odd positions from 7 up (7, 9, 11, and so on) get a fully transparent row
            // background, so they alternate with the even rows.
            if (person.position % 2 != 0)
            {
                SetTransparentItem();
            }
        }
    }


    //DOWNLOAD PROFILE PICTURE
    string avatarLocation = "localAvatar0";
    bool avatarSet;
    private void OnEnable()
    {
        // The flag limits loading to the first enable; later re-enables keep the sprite already
        // set.
        if(!avatarSet)
        {
            avatarSet = true;
            StartCoroutine(DownloadAvatar(avatarLocation));
        }
    }

    IEnumerator DownloadAvatar(string url)
    {
        if(url != null)
        {
            avatarImage.GetComponent<Animator>().SetTrigger("Start");
            Debug.Log("avatar url: " + url);
            yield return new WaitForSeconds(Random.Range(0.1f, 1f));
            Sprite personSprite = null;
            // Any location containing localAvatar is loaded as a sprite under
            // Resources/LocalAvatars; anything else is fetched as a URL.
            if (url.Contains("localAvatar"))
            {
                personSprite = Resources.Load<Sprite>("LocalAvatars/" + url);
                avatarImage.sprite = personSprite;
                avatarImage.color = Color.white;
            }
            else
            {
                using (WWW www = new WWW(url))
                {
                    yield return www;
                    // On a download error the previous sprite and color stay, but the Stop trigger
                    // below still fires.
                    if (www.error == null)
                    {
                        Debug.Log("skinuo sliku protivnika");
                        Texture2D texture = www.texture;
                        personSprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

                        avatarImage.sprite = personSprite;
                        avatarImage.color = Color.white;
                    }
                    else
                    {
                        Debug.Log("Greska Pri Skidanju Slike");
                    }
                }
            }
            avatarImage.GetComponent<Animator>().SetTrigger("Stop");

        }
        yield return null;
    }

    public void SetPlayerFrame()
    {
        transform.GetChild(0).gameObject.SetActive(true); //placeholder aktivan
    }

    void SetTransparentItem()
    {
        GetComponent<Image>().color = transparentC;
    }

    void SetCrownAndFrame(int type)
    {
        crowns[type].SetActive(true);
        frames[type].SetActive(true);
    }
}

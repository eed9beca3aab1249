/*
 * When it starts, fills a room sign's twin text meshes with reward, experience and player count
 * from its RoomSettingsSO. Rooms entered with diamonds show the diamond icon and diamond reward;
 * all others show the coin pair. RoomIsDisabled and RoomIsEnabled, called from
 * ToogleEffectsObject, tint the sign grey at 0.4 or set it back to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetRoomData : MonoBehaviour
{
    public GameObject coinIco;
    public GameObject diamondIco;    

    public TextMesh prizeTextMesh1;
    public TextMesh prizeTextMesh2;

    public TextMesh xpTextMesh1;
    public TextMesh xpTextMesh2;

    public TextMesh peopleTextMesh1;
    public TextMesh peopleTextMesh2;

    public RoomSettingsSO roomSettings;
   
    void Start()
    {
        SetData();
    }

    void SetData()
    {
        // Icon and reward follow the entry currency, so exactly one of the two icons is active
        // afterwards.
        if (roomSettings.IsDiamondEntering())
        {
            diamondIco.SetActive(true);
            coinIco.SetActive(false);
            prizeTextMesh1.text = roomSettings.GetDiamondsReward().ToString();
            prizeTextMesh2.text = roomSettings.GetDiamondsReward().ToString();
        }
        else
        {
            diamondIco.SetActive(false);
            coinIco.SetActive(true);
            prizeTextMesh1.text = roomSettings.GetCoinsReward().ToString();
            prizeTextMesh2.text = roomSettings.GetCoinsReward().ToString();
        }

        xpTextMesh1.text = roomSettings.GetExperienceAmount().ToString();
        xpTextMesh2.text = roomSettings.GetExperienceAmount().ToString();
        string people = roomSettings.GetPlayersCount().ToString();
        peopleTextMesh1.text = people;
        peopleTextMesh2.text = people;
    }

    public void RoomIsDisabled()
    {
        Color tintColor = new Color(0.4f, 0.4f, 0.4f, 1.0f);
        // Children 0 and 8 must carry SpriteRenderers and child 3 a TextMesh; these fixed indexes
        // tie the method to the sign's hierarchy order.
        transform.GetChild(0).GetComponent<SpriteRenderer>().color = tintColor;
        transform.GetChild(8).GetComponent<SpriteRenderer>().color= tintColor;

        coinIco.GetComponent<SpriteRenderer>().color = tintColor;
        diamondIco.GetComponent<SpriteRenderer>().color = tintColor;
        prizeTextMesh1.color = tintColor;
        xpTextMesh1.color = tintColor;
        peopleTextMesh1.color = tintColor;
        transform.GetChild(3).GetComponent<TextMesh>().color = tintColor;
    }

    public void RoomIsEnabled()
    {
        // White leaves the sprites at their own colors and sets the tinted texts to white.
        Color tintColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
        transform.GetChild(0).GetComponent<SpriteRenderer>().color = tintColor;
        transform.GetChild(8).GetComponent<SpriteRenderer>().color = tintColor;
        coinIco.GetComponent<SpriteRenderer>().color = tintColor;
        diamondIco.GetComponent<SpriteRenderer>().color = tintColor;
        prizeTextMesh1.color = tintColor;
        xpTextMesh1.color = tintColor;
        peopleTextMesh1.color = tintColor;
        transform.GetChild(3).GetComponent<TextMesh>().color = tintColor;
    }

}

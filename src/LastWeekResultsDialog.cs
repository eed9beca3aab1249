/*
 * Shows the player's place from last week's leaderboard and pays the matching reward through
 * CurrencyController when the dialog opens. With no leaderboard controller or no result, it closes
 * itself 0.1 seconds later through the Dialogs component two levels up.
 */
using UnityEngine;
using UnityEngine.UI;

public class LastWeekResultsDialog : MonoBehaviour {

    public Text placeOnLeaderboardText;
    public GameObject diamondsObject;
    public RectTransform rewardHolder;
    public Text coinsRewardText;
    public Text diamondsRewardText;

    private void OnEnable()
    {
        if (LeaderbordController.instance != null){
            LeaderboardPerson person = LeaderbordController.instance.LastWeekResultDialogShown();
            if (person != null){
                FillData(person.position);
            }
            else{
                Invoke("CloseThisDialog", 0.1f);
            }
        }
        else{
            Invoke("CloseThisDialog", 0.1f);
        }
    }

    void CloseThisDialog(){
        transform.parent.parent.GetComponent<Dialogs>().CloseDialog();
    }

    void FillData(int personPosition)
    {
        // Positions are zero-based, so 0 shows as place 1. Position 0 gets 50000 coins and 50
        // diamonds, 1 and 2 get 40000, 3 to 5 get 20000, any other 5000 coins; position 4 shows 5
        // and pays 20000.
        placeOnLeaderboardText.text = (personPosition + 1).ToString();
        Debug.Log("LastWeekResultsDialog position" + personPosition);

        if (personPosition == 0)
        {
            coinsRewardText.text = "50000";
            diamondsRewardText.text = "50";
            CurrencyController.instance.IncreaseNumberOfCoins(50000);
            CurrencyController.instance.IncreaseNumberOfDiamonds(50);
        }
        else
        {
            DisableDiamonds();
            if (personPosition < 3)
            {
                coinsRewardText.text = "40000";
                CurrencyController.instance.IncreaseNumberOfCoins(40000);
            }
            else if (personPosition < 6)
            {
                coinsRewardText.text = "20000";
                CurrencyController.instance.IncreaseNumberOfCoins(20000);
            }
            else
            {
                coinsRewardText.text = "5000";
                CurrencyController.instance.IncreaseNumberOfCoins(5000);
            }
        }
    }

    void DisableDiamonds()
    {
        diamondsObject.SetActive(false);
        // Without diamonds the coin row is moved to y -24 in the holder.
        rewardHolder.anchoredPosition = new Vector2(rewardHolder.anchoredPosition.x, -24f);
    }
}

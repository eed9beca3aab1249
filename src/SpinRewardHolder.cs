/*
 * Holds one wheel field's reward. SetReward stores the amount and type, writes the amount into the
 * label and activates only the icon whose index equals the type. SpinTheWheel reads the stored
 * values back when this field wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinRewardHolder : MonoBehaviour {
    public Text amountText;
    public GameObject[] typesOfRewards;

    int localType = 0;
    int localAmount = 0;

    public void SetReward(int amount, int type)
    {
        localAmount = amount;
        localType = type;

        amountText.text = amount.ToString();

        for (int i = 0; i < typesOfRewards.Length; i++)
        {
            // A type outside the array's range leaves every icon hidden.
            if (i == type)
            {
                typesOfRewards[i].SetActive(true);
                
            }
            else
            {
                typesOfRewards[i].SetActive(false);                
            }
        }
    }

    public int GetAmount()
    {
        return localAmount;
    }

    public int GetRewardType()
    {
        return localType;
    }

}

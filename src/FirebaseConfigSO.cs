/*
 * Keeps the churn and buyer flags as serialized fields. Each setter also writes its flag to
 * PlayerPrefs as the string "true" or "false". The getters return only the field and never read
 * PlayerPrefs back.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "firebaseConfig", menuName = "CardTemplate/FirebaseConfig", order = 20)]
public class FirebaseConfigSO : ScriptableObject
{
    [SerializeField]
    private bool willChurn = false;

    [SerializeField]
    private bool isBuyer = true;

    public void SetChurn(bool ch)
    {
        willChurn = ch;
        if(ch == true)
        {
            PlayerPrefs.SetString("ChurnStateSet", "true");
        }
        else
        {
            PlayerPrefs.SetString("ChurnStateSet", "false");
        }
    }

    public void SetBuyer(bool buy)
    {
        isBuyer = buy;
        if(buy == true)
        {
            PlayerPrefs.SetString("BuyerStateSet", "true");
        }
        else
        {
            PlayerPrefs.SetString("BuyerStateSet", "false");
        }
    }

    public bool WillChurn()
    {
        return willChurn;
    }

    public bool IsBuyer()
    {
        return isBuyer;
    }
}

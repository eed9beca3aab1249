/*
 * Shows the coin count on this object's Text component and refreshes it whenever
 * CurrencyController raises CoinsCountChanged while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsTextListener : MonoBehaviour
{

    void OnEnable()
    {
        CurrencyController.instance.CoinsCountChanged.AddListener(ChangeText);
        // Runs once right away so the text is correct before the first change event arrives.
        ChangeText();
    }

    void ChangeTextInstantly()
    {
        GetComponent<Text>().text = GetCoinText(Constants.currentCoinsAmount);
    }

    void ChangeText()
    {
        GetComponent<Text>().text = GetCoinText(CurrencyController.instance.currentlyShownCoins);
    }

    void OnDisable()
    {
        CurrencyController.instance.CoinsCountChanged.RemoveListener(ChangeText);
    }

    /// <summary>
    /// Above 999,999 shows millions with one truncated decimal, e.g. 1,234,567 gives 1 and 2, so
    /// "1.2M". From 100,000 it shows truncated thousands, e.g. 250,999 gives "250k". Smaller
    /// amounts are shown in full.
    /// </summary>
    string GetCoinText(int actualAmount)
    {
        string text = actualAmount.ToString();
        if (actualAmount > 999999)
        {
            int million = actualAmount / 1000000;
            int hundredThousand = (actualAmount - (million * 1000000)) / 100000;
            text = million + "." + hundredThousand + "M";
        }
        else if (actualAmount > 99999)
        {
            text = (actualAmount / 1000) + "k";
        }
        return text;
    }
}

/*
 * Shows the diamond count on this object's Text component and refreshes it on DiamondsCountChanged
 * while the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DiamondsTextListener : MonoBehaviour {
    void OnEnable() {
        CurrencyController.instance.DiamondsCountChanged.AddListener(ChangeText);
        ChangeText();
    }

    void ChangeTextInstantly() {
        GetComponent<Text>().text = GetDiamondsText(Constants.currentDiamondsAmount);
    }

    void ChangeText() {
        GetComponent<Text>().text = GetDiamondsText(CurrencyController.instance.currentlyShownDiamonds);
    }

    void OnDisable() {
        CurrencyController.instance.DiamondsCountChanged.RemoveListener(ChangeText);
    }

    /// <summary>
    /// Above 999 shows thousands with one truncated decimal, e.g. 1,234 gives 1 and 2, so "1.2k".
    /// Smaller amounts are shown in full.
    /// </summary>
    string GetDiamondsText(int actualAmount) {
        string text = actualAmount.ToString();
        if (actualAmount > 999) {
            int thousands = actualAmount / 1000;
            int hundreds = (actualAmount - (thousands * 1000)) / 100;
            text = thousands + "." + hundreds + "k";
        }
        return text;
    }
}

/*
 * Marks the dialog as shown on its first enable through the instantiated flag; every later enable
 * finds the flag set and does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchievementsDialog : MonoBehaviour
{
    private bool instantiated;

    private void OnEnable()
    {
        ShowAchievementsUI();
    }

    private void ShowAchievementsUI()
    {
        if (!instantiated)
        {
            instantiated = true;
        }
        else { }
    }
}

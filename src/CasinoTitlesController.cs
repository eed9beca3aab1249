/*
 * Shows the regular or the Russian set of title objects and hides the other set. The choice comes
 * from the language saved in PlayerPrefs when the component is enabled, or from the string passed
 * to LanguageChanged.
 */
using UnityEngine;

public class CasinoTitlesController : MonoBehaviour
{
    public GameObject[] regularTitles;
    public GameObject[] russianTitles;

    private void OnEnable()
    {
        string currentLang = PlayerPrefs.GetString(Constants.languagePrefsKey, "Engleski");
        LanguageChanged(currentLang);
    }

    public void LanguageChanged(string arg)
    {
        Debug.Log("CasinoTitlesController");
        if (arg == "Ruski")
        {
            for(int i = 0; i < regularTitles.Length; i++)
            {
                regularTitles[i].SetActive(false);
            }

            for (int i = 0; i < russianTitles.Length; i++)
            {
                russianTitles[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < regularTitles.Length; i++)
            {
                regularTitles[i].SetActive(true);
            }

            for (int i = 0; i < russianTitles.Length; i++)
            {
                russianTitles[i].SetActive(false);
            }
        }
    }
}

/*
 * Every direct child must hold at least two children, two sign variants. On enable the saved
 * language (default "Engleski") is applied: "Ruski" shows child 1 and hides child 0, and any other
 * value does the reverse.
 */
using UnityEngine;

public class ClosedCasinoSigns : MonoBehaviour
{
	private void OnEnable()
	{
		string currentLang = PlayerPrefs.GetString(Constants.languagePrefsKey, "Engleski");
		LanguageChanged(currentLang);
	}

	public void LanguageChanged(string arg)
	{
		for (int i = 0; i < transform.childCount; i++)
		{
			if (arg == "Ruski")
			{
				transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
				transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
			}
			else
			{
				transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
				transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
			}
		}
	}
}

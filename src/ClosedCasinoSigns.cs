using UnityEngine;

public class ClosedCasinoSigns : MonoBehaviour
{
	private void OnEnable()
	{
		string arg = PlayerPrefs.GetString(Constants.languagePrefsKey, "Engleski");
		LanguageChanged(arg);
	}

	/// <summary>
	/// Every child needs at least two children. Child 0 shows for every language except Ruski;
	/// child 1 shows only for Ruski.
	/// </summary>
	public void LanguageChanged(string arg)
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			if (arg == "Ruski")
			{
				base.transform.GetChild(i).GetChild(0).gameObject.SetActive(false);
				base.transform.GetChild(i).GetChild(1).gameObject.SetActive(true);
			}
			else
			{
				base.transform.GetChild(i).GetChild(0).gameObject.SetActive(true);
				base.transform.GetChild(i).GetChild(1).gameObject.SetActive(false);
			}
		}
	}
}

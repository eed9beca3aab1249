/*
 * Scales its object uniformly in x and y by a per-language factor. The factor is rechecked on
 * enable and on each languageChangedEvent, and the listener is removed on disable.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalizationScaleMe:MonoBehaviour {
    
	public List<LangKeyScalePair> langScaleList;

	void OnEnable(){
		CheckScale();
		if(LocalisedTextsController.instance!=null){
			LocalisedTextsController.instance.languageChangedEvent.AddListener(CheckScale);
		}
		
	}
	private void CheckScale(){
		// The language comes from PlayerPrefs and defaults to Ruski. The first matching entry
		// wins, and no match leaves the scale unchanged.
		string currentLang=PlayerPrefs.GetString(Constants.languagePrefsKey,"Ruski");
		for (int i = 0; i < langScaleList.Count; i++)
		{
			if(langScaleList[i].lang==currentLang){
				transform.localScale=new Vector3(langScaleList[i].scale,langScaleList[i].scale,1f);
				break;
			}
		}

	}
	void OnDisable(){
		if(LocalisedTextsController.instance!=null){
			LocalisedTextsController.instance.languageChangedEvent.RemoveListener(CheckScale);
		}
	}
}
[System.Serializable]
public class LangKeyScalePair{
	public string lang;
	public float scale;
}

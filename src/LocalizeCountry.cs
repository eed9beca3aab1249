/*
 * Translates a country name through its index in countryCodesController, reading that index from a
 * per-language XML resource. Start publishes the component as the static instance.
 */
using UnityEngine;
using System.Xml;

public class LocalizeCountry:MonoBehaviour{

	public static LocalizeCountry instance;
	public CountryCodesSO countryCodesController;
	private static string pathToLocalizationFile="Localization/Countries/";

	void Start () {
		instance=this;
	}

	public string GetLocalizedCountry(string country){

		string languageName=LocalisedTextsController.instance.currentLanguage.languageID;
		// Engleski and unknown names (index -1) are returned unchanged.
		if(languageName=="Engleski"){
			
			return country;
		}
		int number=countryCodesController.GetIndexOfCountry(country);

		if(number==-1){
			
			return country;
		}

		// The file is loaded and parsed on every call. The children of its first node must follow
		// the same order as the country indices.
		TextAsset text=(TextAsset)Resources.Load(pathToLocalizationFile+languageName);


		XmlDocument document=new XmlDocument();
		document.LoadXml(text.ToString());
		XmlNode root=document.FirstChild;

		string localizedCountry=root.ChildNodes[number].InnerText;
		Debug.Log("GetLocalizedCountry index: "+number+"  text: "+root.ChildNodes[number].InnerText);
		return localizedCountry;
	}

}

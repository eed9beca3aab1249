/*
 * Loads a language's interface XML from Resources, gives each ScriptableText the entry at its
 * numberInXML, and chooses fonts and materials for that language. currentLanguage prevents
 * reloading the same language and is cleared on disable, so the first load after the asset is
 * re-enabled runs again. The two Create methods only log exports of the current texts to the
 * console.
 */
using System.Xml;
using System.Collections.Generic;
using UnityEngine;



[CreateAssetMenu(fileName = "ScriptableTextContainer", menuName = "CardTemplate/ScriptableTextContainer", order = 5)]
public class ScriptableTextContainer : ScriptableObject {

    private static string pathToLocalizationFile="Localization/Interface/";
    public List<ScriptableText> scriptableTexts;
    public List<LanguagesSO> languagesSos;
    public string currentLanguage=string.Empty;

    public Font standardFont;
    public Material standardFontMaterial;

    public Font russianFont;
    public Material russianFontMaterial;

    public Font standardFontBig;
    public Material standardFontMaterialBig;

    public Font russianFontBig;
    public Material russianFontMaterialBig;


    /// <summary>
    /// Writes entries from index 100 upward, each with its list index as id and a fixed velicina of
    /// 1.0.
    /// </summary>
    public void CreateXMLFromTexts(){
        string s=string.Empty;
        s+="<lokalizacija>";
        for (int i = 100; i < scriptableTexts.Count; i++)
        {
            s+="\n<recenica"+" velicina=\"1.0\" id=\""+i+"\">";
            s+=scriptableTexts[i].textData;
            s+="</recenica>";
        }
        s+="\n";
        s+="</lokalizacija>";
        Debug.Log(s);
        
    }
    public void CreateCSVFromTexts(){
        string s=string.Empty;
        
        for (int i = 0; i < scriptableTexts.Count; i++)
        {
            
            // Newlines become spaces so each text takes exactly one line, keeping output line i
            // matched to list index i.
            string final=scriptableTexts[i].textData.Replace("\n"," ");

            s+= final;
            s+="\n";
        }
        s+="\n";
        
        Debug.Log(s);
        
    }

    public void LoadTextFromXMLString(string languageName){
        Debug.Log("LoadTextFromXMLString: "+languageName);

        // The first languagesSos entry with a matching languageID is loaded, and an unknown name
        // does nothing.
        for (int i = 0; i < languagesSos.Count; i++)
        {
            if(languagesSos[i].languageID==languageName){
                LoadTextFromXML(languagesSos[i]);
                break;
            }
        }
    }

	public void LoadTextFromXML(LanguagesSO language){
        Debug.Log("LoadTextFromXML: "+language.countryCode);
        Debug.Log("LoadTextFromXML: "+language.languageID);
        if(language.languageID==currentLanguage){
            Debug.Log("language already set");
            return;
        }
        currentLanguage=language.languageID;
		TextAsset text=(TextAsset)Resources.Load(pathToLocalizationFile+language.languageID);

		XmlDocument document=new XmlDocument();
        document.LoadXml(text.ToString());
		XmlNode root=document.FirstChild;

		string[] textsToLoad;
		// Entries are taken by position under the first node, not by any id attribute, so every
		// numberInXML must be below the entry count.
		textsToLoad=new string[document.FirstChild.ChildNodes.Count];
		for (int i = 0; i < textsToLoad.Length; i++)
		{
			textsToLoad[i]=root.ChildNodes[i].InnerText;
		}

		for (int i = 0; i < scriptableTexts.Count; i++)
		{
			scriptableTexts[i].LocalizeAsset(textsToLoad[scriptableTexts[i].numberInXML]);
		}



	}

    private void OnDisable()
    {
        Debug.Log("OnDisable ScriptableTextContainer");
        currentLanguage=string.Empty;

    }




    public Font GetCurrentFont(string originalName){
        // Contains is case-sensitive, so a font named TitleBig gets the Big variant. Ruski and
        // Ukrajinski choose the russian fonts and any other language the standard ones, e.g.
        // TitleBig under Ukrajinski returns russianFontBig.
        if(originalName.Contains("Big")){
            Debug.Log("originalName: "+originalName);
            return currentLanguage=="Ruski" || currentLanguage=="Ukrajinski"?russianFontBig:standardFontBig;
        }
        else{
             return currentLanguage=="Ruski" || currentLanguage=="Ukrajinski"?russianFont:standardFont;
        }
    }
    public Material GetCurrentFontMaterial(string originalName){
        if(originalName.Contains("Big")){

            return currentLanguage=="Ruski" || currentLanguage=="Ukrajinski"?russianFontMaterialBig:standardFontMaterialBig;
        }
        else{
            return currentLanguage=="Ruski" || currentLanguage=="Ukrajinski"?russianFontMaterial:standardFontMaterial;
        }
    }


}

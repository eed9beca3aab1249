using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Its object is named "LocalisedTextsController": LocalizeMe finds it by that name.
/// </summary>
public class LocalisedTextsController : MonoBehaviour
{
    public static LocalisedTextsController instance;

    /// <summary>
    /// The same asset as Communication.sTextContainer.
    /// </summary>
    public ScriptableTextContainer sTextContainer;

    public UnityEvent languageChangedEvent;

    /// <summary>
    /// The language whose texts the container holds, loaded here or by
    /// Communication.SetLanguageAndStartGame; null before the first load.
    /// </summary>
    public LanguagesSO currentLanguage
    {
        get
        {
            for (int i = 0; i < sTextContainer.languagesSos.Count; i++)
            {
                if (sTextContainer.languagesSos[i].languageID == sTextContainer.currentLanguage)
                {
                    return sTextContainer.languagesSos[i];
                }
            }
            return null;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Loading the texts refreshes every LocalizeMe registered with them; the event then tells
    /// the rest.
    /// </summary>
    public void ChangeLanguage(LanguagesSO language)
    {
        Debug.Log("ChangeLanguage: " + language.languageID);
        sTextContainer.LoadTextFromXML(language);
        languageChangedEvent.Invoke();
    }

    /// <summary>
    /// Adds a text at the end of the container; its numberInXML is its place in the list.
    /// </summary>
    public ScriptableText CreateNewScriptableText(string text)
    {
        ScriptableText newText = ScriptableObject.CreateInstance<ScriptableText>();
        newText.SetData(sTextContainer.scriptableTexts.Count, text);
        sTextContainer.scriptableTexts.Add(newText);
        return newText;
    }
}

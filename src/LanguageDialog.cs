/*
 * Lists languages from LanguagesSO assets on buttons, highlights the stored one and switches
 * language when a button is pressed. Buttons and languages share indices, so buttonsImages needs
 * an entry per language, each with a child Image that has a Text child. A change saves the id in
 * PlayerPrefs, raises languageChangedEvent with it and passes the asset to
 * LocalisedTextsController.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[Serializable] // stavlja se da bi se pokazao u inspectoru
public class LanguageChangedEvent : UnityEvent<string>
{
}
public class LanguageDialog : MonoBehaviour {

    public List<LanguagesSO> languages;

    public Sprite activeButtonSprite;
    public Sprite inactiveButtonSprite;
    public Sprite activeButtonChildSprite;
    public Sprite inactiveButtonChildSprite;

    public Image[] buttonsImages;

    public LanguageChangedEvent languageChangedEvent;

    private void OnEnable()
    {
        SetDialog();
    }

    void SetDialog(){
        // Without a stored value the default id is used; if no language matches, no button is
        // restyled and the sprites stay as they were.
        string currentLang = PlayerPrefs.GetString(Constants.languagePrefsKey, "Engleski");
        for (int i = 0; i < languages.Count;i++){
            SetTextOnButtons(i);
            if (languages[i].languageID == currentLang){
                SetButtons(i);
            }
        }
    }

    void SetButtons(int index){
        for (int i = 0; i < buttonsImages.Length; i++){
            if (i == index){
                buttonsImages[i].sprite = activeButtonSprite;
                buttonsImages[i].transform.GetChild(0).GetComponent<Image>().sprite = activeButtonChildSprite;
            }
            else{
                buttonsImages[i].sprite = inactiveButtonSprite;
                buttonsImages[i].transform.GetChild(0).GetComponent<Image>().sprite = inactiveButtonChildSprite;
            }
        }
    }
    void SetTextOnButtons(int index){
        buttonsImages[index].transform.GetChild(0).GetChild(0).GetComponent<Text>().text = languages[index].nativeName;
    }

    public void ChangeLanguage(int langIndex){
        // The id is saved before the event fires, so a listener reading PlayerPrefs already sees
        // the new value.
        PlayerPrefs.SetString(Constants.languagePrefsKey, languages[langIndex].languageID);
        languageChangedEvent.Invoke(languages[langIndex].languageID); // invoke pokrece event
        Debug.Log("menja jezik na: " + languages[langIndex].languageID);
        SetButtons(langIndex);
        LocalisedTextsController.instance.ChangeLanguage(languages[langIndex]);
    }

	void Update () {
        // Escape returns to settings except while a native fullscreen view is up.
        if (Input.GetKeyUp(KeyCode.Escape)){
            if (!Constants.nativeFullscreenShown){
                CloseDialog();
            }
        }
	}

    public void CloseDialog(){
        MainSceneFlowControll.instance.ShowSettingsDialog();
    }
}

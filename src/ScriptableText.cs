/*
 * Asset holding one localized string and the LocalizeMe components that display it. LocalizeAsset
 * and ResetData change textData and push it to every non-null listener. numberInXML is this text's
 * position among the language file's entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ScriptableText", menuName = "CardTemplate/ScriptableText", order = 5)]
public class ScriptableText : ScriptableObject {

    public int numberInXML;
    public string textData;
    public float size;
    public string originalTextData;

    public List<LocalizeMe> listeners=new List<LocalizeMe>();
    public void SetData(int number,string text){
        numberInXML=number;
        textData=text;
    }
    public void LocalizeAsset(string text){
        textData=text;
        Refresh();
    }
    /// <summary>
    /// ResetData restores whatever this snapshot last stored.
    /// </summary>
    public void SaveOriginal(){
        originalTextData=textData;
    }
    public void Refresh(){
        for (int i = 0; i < listeners.Count; i++)
        {
            if(listeners[i]!=null){
                listeners[i].RefreshMe();
            }
        }
    }
    public void ResetData(){
        textData=originalTextData;
        Refresh();
    }

    private void OnDisable()
    {
        // The listener list is rebuilt empty when the asset is disabled, so no scene components
        // stay registered across that.
        listeners=new List<LocalizeMe>();
    }

    public void RegisterNewListener(LocalizeMe lok){
        listeners.Add(lok);
    }
    public void DeleteListener(LocalizeMe lok){
        listeners.Remove(lok);
    }
   
}

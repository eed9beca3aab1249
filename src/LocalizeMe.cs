/*
 * Binds a text component to a ScriptableText asset and stays registered as its listener while
 * enabled. Each RefreshMe copies textData into the first of TextMesh, Text or TextMeshPro that is
 * found, then fires DidFinishLocalization. For TextMesh and Text it also swaps in the font for the
 * current language.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LocalizeMe:MonoBehaviour {
    public ScriptableText textKontainer;

    public UnityEvent DidFinishLocalization;
    private bool didSetNameOfFont=false;

    private string nameOfOriginalFont=string.Empty;

    private void OnEnable()
    {
        // The original font name is captured only once because RefreshMe replaces the font, and
        // reading the name later would return the substitute. If both a TextMesh and a Text are
        // present, the Text name wins.
        if(!didSetNameOfFont){
            didSetNameOfFont=true;
            if(GetComponent<TextMesh>()!=null){
                nameOfOriginalFont=GetComponent<TextMesh>().font.name;
            }
            if(GetComponent<Text>()!=null){
                nameOfOriginalFont=GetComponent<Text>().font.name;
            }

        }
        textKontainer.RegisterNewListener(this);
        RefreshMe();
    }
    private void OnDisable()
    {
        textKontainer.DeleteListener(this);
    }
    public void RefreshMe(){
        if(GetComponent<TextMesh>()!=null){
            GetComponent<TextMesh>().text=textKontainer.textData;
            if(Communication.instance!=null){
               
                GetComponent<TextMesh>().font=Communication.instance.sTextContainer.GetCurrentFont(nameOfOriginalFont);
                // TextMesh draws through the MeshRenderer, so the material must match the new
                // font.
                GetComponent<MeshRenderer>().material=Communication.instance.sTextContainer.GetCurrentFontMaterial(nameOfOriginalFont);
            }
        }
        else if(GetComponent<Text>()!=null){
            GetComponent<Text>().text=textKontainer.textData;
            if(Communication.instance!=null){
                GetComponent<Text>().font=Communication.instance.sTextContainer.GetCurrentFont(nameOfOriginalFont);
            }
        }
        else if(GetComponent<TMPro.TextMeshPro>()!=null){
            // TextMeshPro receives the text only, with no font swap.
            GetComponent<TMPro.TextMeshPro>().text=textKontainer.textData;
        }
        DidFinishLocalization.Invoke();
    }


    /// <summary>
    /// Creates a new ScriptableText from the component's current text, using the scene object named
    /// LocalisedTextsController.
    /// </summary>
    public void CreateNewST(){
        string s=string.Empty;
        if(GetComponent<TextMesh>()!=null){
            s=GetComponent<TextMesh>().text;

        }
        else if(GetComponent<Text>()!=null){
            s=GetComponent<Text>().text;

        }
        else if(GetComponent<TMPro.TextMeshPro>()!=null){
            s=GetComponent<TMPro.TextMeshPro>().text;

        }
        if(GameObject.Find("LocalisedTextsController")!=null){
            textKontainer=GameObject.Find("LocalisedTextsController").GetComponent<LocalisedTextsController>().CreateNewScriptableText(s);
        }
        else{
            Debug.LogError("cannot find LocalisedTextsController");
        }
       
        if(textKontainer==null){
            Debug.LogError("cannot create new SText");
        }
    }
   
}

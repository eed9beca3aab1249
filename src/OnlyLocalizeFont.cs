/*
 * Applies the current language's font, plus the material for TextMesh, each time the object is
 * enabled, using the same original-name lookup as LocalizeMe. It has no text and no change
 * listener, so a language switch takes effect only on the next enable.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class OnlyLocalizeFont:MonoBehaviour {
    
    private bool didSetNameOfFont=false;

    private string nameOfOriginalFont=string.Empty;

    private void OnEnable()
    {
        // Captured before the first swap replaces the font.
        if(!didSetNameOfFont){
            didSetNameOfFont=true;
            if(GetComponent<TextMesh>()!=null){
                nameOfOriginalFont=GetComponent<TextMesh>().font.name;
            }
            if(GetComponent<Text>()!=null){
                nameOfOriginalFont=GetComponent<Text>().font.name;
            }

        }

        if(GetComponent<TextMesh>()!=null){
           
            if(Communication.instance!=null){
                GetComponent<TextMesh>().font=Communication.instance.sTextContainer.GetCurrentFont(nameOfOriginalFont);
                GetComponent<MeshRenderer>().material=Communication.instance.sTextContainer.GetCurrentFontMaterial(nameOfOriginalFont);
            }
        }
        else if(GetComponent<Text>()!=null){
          
            if(Communication.instance!=null){
                GetComponent<Text>().font=Communication.instance.sTextContainer.GetCurrentFont(nameOfOriginalFont);
            }
        }

    }


   
}

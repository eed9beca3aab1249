/*
 * Sets the main texture of each listed card material from the language saved in PlayerPrefs, and
 * reloads the textures each time the component is enabled.
 */
using UnityEngine;

public class CardDeckDesignController : MonoBehaviour
{
    public Material[] cardMainMaterials;

    private void OnEnable()
    {
        string currentLang = PlayerPrefs.GetString(Constants.languagePrefsKey, "Engleski");
        LanguageChanged(currentLang);
    }

    public void LanguageChanged(string arg)
    {
        if (arg == "Ruski")
        {
            for (int i = 0; i < cardMainMaterials.Length; i++)
            {
                // Material i gets the Resources texture named i, so the array order must match the
                // file numbering. A missing file gives a null texture.
                Texture2D resourceTexture = Resources.Load<Texture2D>("CardDesigns/Standard/Russian/" + i.ToString());
                cardMainMaterials[i].mainTexture = resourceTexture;

            }
        }
        else
        {
            // Any value other than "Ruski", including the "Engleski" default, uses the Normal
            // folder.
            for (int i = 0; i < cardMainMaterials.Length; i++)
            {
                Texture2D resourceTexture = Resources.Load<Texture2D>("CardDesigns/Standard/Normal/" + i.ToString());
                cardMainMaterials[i].mainTexture = resourceTexture;

            }
        }
    }
}

// The native full-screen ad, kept with the managers as NativeInterstitialController is: its panel, the
// camera its clicks are cast from, and the collider objects ClickOn2D tells apart by name.
using UnityEngine;
using UnityEngine.UI;

static partial class Scenes
{
    /// <summary>
    /// Everything is built under the controller's own object. The panel starts inactive, so its
    /// parts stay hidden until it is switched on.
    /// </summary>
    static void NativeAd(NativeInterstitialController ad)
    {
        ad.generalSettings = GameAssets.generalSettings;
        ad.HudCamera = Build.Obj<Camera>("NativeHudCamera", ad.transform);
        ad.nativeObject = Build.Obj("NativeAd", ad.transform, false);
        Transform panel = ad.nativeObject.transform;
        // Each part keeps its GameObject and UI component in separate fields, both on the same
        // object.
        ad.bigImage = AdPart("bigImageNative", panel);
        ad.bigUIImage = ad.bigImage.AddComponent<Image>();
        ad.ico = AdPart("logoImageNative", panel);
        ad.iconUIImage = ad.ico.AddComponent<Image>();
        ad.headlineText = AdPart("TittleTextNative", panel);
        ad.titleTXT = Label("Text", ad.headlineText.transform);
        ad.bodyText = AdPart("DescriptionTextNative", panel);
        ad.descriptionTXT = Label("Text", ad.bodyText.transform);
        ad.cta = AdPart("CtaNativeButton", panel);
        ad.callToActionTXTback = Label("TextBack", ad.cta.transform);
        ad.callToActionTXT = Label("Text", ad.cta.transform);
        ad.adchoice = AdPart("adSenceNativeButton", panel);
        ad.starHolder = Build.Obj("Stars", panel);
        ad.starFillImage = Build.Obj<Image>("Fill", ad.starHolder.transform);
        // The close part is stored in no field; only its name and collider tell it apart.
        AdPart("CloseNativeButton", panel);
    }

    /// <summary>
    /// The BoxCollider gives clicks cast from the HUD camera something to hit on each part.
    /// </summary>
    static GameObject AdPart(string name, Transform panel)
    {
        GameObject part = Build.Obj(name, panel);
        part.AddComponent<BoxCollider>();
        return part;
    }
}

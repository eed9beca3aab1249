/*
 * Asset describing one selectable language: its identifiers, country code, native name, font type,
 * Arabic and Farsi flags, and icon.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "language", menuName = "CardTemplate/Language", order = 13)]
public class LanguagesSO : ScriptableObject
{
    public string name;
    public string languageID;
    public string countryCode;
    public string nativeName;
    public CustomFontType languageType;
    public bool isArab;
    public bool isFarsi;
    public Sprite langSprite;
}

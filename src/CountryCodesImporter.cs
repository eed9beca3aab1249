/*
 * On Start, fills the CountryCodesSO lists from a JSON array. For each element it appends the
 * "name" and "alpha-2" values in order, so equal indexes in the two lists pair a country with its
 * code.
 */
using UnityEngine;
using LitJson;

public class CountryCodesImporter : MonoBehaviour
{
    public TextAsset jsonAsset;

    public CountryCodesSO countries;


    void Start()
    {
        JsonData codes = JsonMapper.ToObject(jsonAsset.text);
        int arraySize = codes.Count;

        string lastSent = string.Empty;

        for (int i = 0; i < arraySize; i++)
        {
            Debug.Log(codes[i]["name"]);
            countries.countryName.Add(codes[i]["name"].ToString());
            Debug.Log(codes[i]["alpha-2"]);
            countries.countryCode.Add(codes[i]["alpha-2"].ToString());

        }

        Debug.Log(lastSent);
    }
}
